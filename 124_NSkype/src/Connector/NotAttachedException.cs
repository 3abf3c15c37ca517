/*
 * Thrown by Execute when the connector isn't attached, recording the status seen at that moment.
 */
using System;

namespace NSkype.Connector
{
    [Serializable]
    public class NotAttachedException : ConnectorException
    {
        public NotAttachedException(ConnectorStatus status)
            : base("Skype is not attached")
        {
            Status = status;
        }

        public ConnectorStatus Status { get; private set; }
    }
}
