/*
 * Maps the HTTP methods a server allows to distinct bits, so a parsed allow list is stored as one
 * combined value.
 */
namespace RenriVel.CalDav
{
    using System;

    /// <summary>
    ///     Allow options seen in HTTP &lt;allow&gt; header
    /// </summary>
    [Flags]
    public enum AllowOptions
    {
        /// <summary>
        /// The values double at each step from 0x01 to 0x20000, giving eighteen bits; for example,
        /// Get | Put is 0x12.
        /// </summary>
        Options = 0x01,
        Get = 0x02,
        Head = 0x04,
        Post = 0x08,
        Put = 0x10,
        Delete = 0x20,
        Trace = 0x40,
        Copy = 0x80,
        Move = 0x100,
        PropFind = 0x200,
        PropPatch = 0x400,
        Lock = 0x800,
        Unlock = 0x1000,
        Report = 0x2000,
        Acl = 0x4000,
        MkCol = 0x8000,
        MkCalendar = 0x10000,
        Search = 0x20000,
    }
}
