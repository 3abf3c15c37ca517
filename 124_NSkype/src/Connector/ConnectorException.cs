/*
 * Defines the connector's base exception and a timeout subclass with a fixed message, which
 * Execute throws when a command and its follow-up PING both go unanswered.
 */
using System;

namespace NSkype.Connector
{
    [Serializable]
    public class ConnectorException : Exception
    {
        public ConnectorException()
        {
        }
        public ConnectorException(string message)
            : base(message)
        {
        }
        public ConnectorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    [Serializable]
    public class TimeoutException : ConnectorException
    {
        public TimeoutException()
            : base("Sending command timed out")
        {
        }
    }
}
