/*
 * Single-bit flags, combinable with bitwise OR, describing how an attachment is hidden or
 * rendered.
 */
using System;

namespace RenriVel.Mapi.Base
{
    [Flags]
    public enum AttachFlags
    {
        AttInvisibleInHtml = 0x1,
        AttInvisibleInRtf = 0x2,
        AttRenderedInBody = 0x4
    }
}
