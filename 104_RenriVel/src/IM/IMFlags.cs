/*
 * Direction bits for a message: Incoming is 0x1 and Outgoing is 0x2.
 */
namespace RenriVel.IM
{
    using System;

    [Flags]
    public enum IMFlags
    {
        Incoming = 0x1,
        Outgoing = 0x2
    }
}
