using System;

namespace RenriVel.Pop3
{
    /// <summary>
    /// Describes a message UID.
    /// </summary>
    public struct UIDWithReceived
    {
        /// <summary>
        /// The message  UID.
        /// </summary>
        public string UID;
        /// <summary>
        /// The date the message was received.
        /// </summary>
        public DateTime Received;
    }
}
