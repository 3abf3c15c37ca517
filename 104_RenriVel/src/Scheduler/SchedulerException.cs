/*
 * An exception type the scheduler recognises: it is still shown to the user but is not sent to the
 * silent error report.
 */
using System;

namespace RenriVel.Scheduler
{
    internal class SchedulerException : Exception
    {
        public SchedulerException(string message) : base(message)
        {
        }

        public SchedulerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
