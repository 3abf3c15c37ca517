/*
 * Carries the new error count when the set of errors changes.
 */
using System;

namespace RenriVel.UI
{
    public sealed class ErrorsChangedEventArgs : EventArgs
    {
        public ErrorsChangedEventArgs(int newCount)
        {
            NewCount = newCount;
        }

        public int NewCount { get; }
    }
}
