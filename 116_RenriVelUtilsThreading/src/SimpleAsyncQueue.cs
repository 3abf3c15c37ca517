using System;
using System.Threading.Tasks;

namespace RenriVel.Utils.Threading
{
    /// <summary>
    /// A first-in first-out line of turns: each ticket from Enqueue may go once every earlier
    /// ticket has been disposed. Taking a ticket does not wait; WaitAsync does.
    /// </summary>
    public sealed class SimpleAsyncQueue
    {
        private readonly object sync = new object();
        private Task tail = Task.CompletedTask;

        /// <summary>Takes the next ticket; disposing it lets the following ticket go.</summary>
        public Ticket Enqueue()
        {
            lock (sync)
            {
                var ticket = new Ticket(tail);
                tail = ticket.Done;
                return ticket;
            }
        }

        /// <summary>A turn in the queue.</summary>
        public sealed class Ticket : IDisposable
        {
            private readonly Task previous;
            private readonly TaskCompletionSource<bool> done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            internal Ticket(Task previous)
            {
                this.previous = previous;
            }

            internal Task Done => done.Task;

            /// <summary>Completes when every earlier ticket has been disposed.</summary>
            public Task WaitAsync() => previous;

            void IDisposable.Dispose() => done.TrySetResult(true);
        }
    }
}
