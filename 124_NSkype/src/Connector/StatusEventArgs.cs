/*
 * Carries a new connector status to StatusChanged handlers; OnStatusChanged also stores it as
 * current.
 */
using System;

namespace NSkype.Connector
{
    public sealed class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(ConnectorStatus newStatus)
        {
            Status = newStatus;
        }

        public ConnectorStatus Status { get; private set; }
    }
}
