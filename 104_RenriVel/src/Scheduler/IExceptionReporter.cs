/*
 * A single callback that hands an exception on for reporting.
 */
using System;

namespace RenriVel.Scheduler
{
    public interface IExceptionReporter
    {
        void ReportException(Exception e);
    }
}
