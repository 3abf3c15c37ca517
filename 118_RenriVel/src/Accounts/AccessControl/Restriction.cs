/*
 * Combinable bit flags, and each of the four values is a single bit.
 */
using System;

namespace RenriVel.Accounts.AccessControl
{
    [Flags]
    public enum Restriction
    {
        GrantOnly = 0x0001,
        NoInvert = 0x0002,
        DenyBeforeGrant = 0x0004,
        ReadOnly = 0x0008
    }
}
