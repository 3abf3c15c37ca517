/*
 * Tracks one issued command until its outcome arrives: callers await Task, while the code that
 * sees the tagged response, an error or a cancellation completes it through a TrySet method.
 */
using RenriVel.Utils.Threading;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace RenriVel.Imap.Base
{
    internal class CommandAwaiter
    {
        /// <summary>
        /// Continuations run asynchronously, so awaiting code never runs inline on the thread that
        /// completes the result.
        /// </summary>
        private readonly TaskCompletionSource<BasicResponse> tcs
             = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public readonly uint tag;

        /// <summary>
        /// Environment.TickCount at creation, in milliseconds; the value wraps, so age is measured
        /// by subtraction, not by comparing values.
        /// </summary>
        public readonly int tick;

        public readonly Command command;

        public IDisposable? NotificationRegistration { get; set; }

        public Task<BasicResponse> Task => tcs.Task;

        public CommandAwaiter(in uint tag, in Command command)
        {
            this.tag = tag;
            this.command = command;
            tick = Environment.TickCount;
        }

        public bool TrySetException([NotNull] Exception ex)
        {
            return tcs.TrySetHandledException(ex);
        }

        public bool TrySetResult(BasicResponse response)
        {
            return tcs.TrySetResult(response);
        }

        public bool TrySetCanceled()
        {
            return tcs.TrySetHandledCanceled();
        }
    }
}
