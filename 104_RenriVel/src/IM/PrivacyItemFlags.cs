/*
 * Combinable permission bits for a privacy entry, one bit each.
 */
namespace RenriVel.IM
{
    using System;

    [Flags]
    public enum PrivacyItemFlags
    {
        AllowNothing = 0x1,
        AllowPresenceOut = 0x2,
        AllowPresenceIn = 0x4,
        AllowMessages = 0x8
    }
}
