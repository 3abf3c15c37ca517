/*
 * Carries one raw text message from Skype to the connector's message handlers, which match it by
 * prefix.
 */
using System;

namespace NSkype.Connector
{
    public sealed class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
