using System;

namespace RenriVel.Storage.Rule
{
    /// <summary>
    /// Values are single bits and may be combined; OnReceive | Manual is 0x05.
    /// </summary>
    [Flags]
    public enum RuleInvocation
    {
        OnReceive = 0x01,
        OnSend = 0x02,
        Manual = 0x04,
        OnArchive = 0x08,
        Every10Minutes = 0x10,
        /// <summary>
        /// The rule runs on the server (server-side rules of an account).
        /// </summary>
        Server = 0x20,
        /// <summary>
        /// The rule applies to mail messages.
        /// </summary>
        Mail = 0x40,
        /// <summary>
        /// The rule applies to instant messages.
        /// </summary>
        IM = 0x80
    }
}
