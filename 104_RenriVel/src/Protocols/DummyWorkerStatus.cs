/*
 * A WorkerStatus whose two overrides, adding a custom log entry and reporting an exception, both
 * throw NotImplementedException when called.
 */
using System;
using RenriVel.Commands;

namespace RenriVel.Protocols
{
    class DummyWorkerStatus : WorkerStatus
    {
        public override void AddCustomLogEntry(String caption, String detail)
        {
            throw new NotImplementedException();
        }

        public override void ReportException(Exception e)
        {
            throw new NotImplementedException();
        }
    }
}
