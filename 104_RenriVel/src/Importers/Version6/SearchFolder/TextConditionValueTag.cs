/*
 * A flags enum whose single member, FullText, occupies bit zero.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
    [Flags]
    public enum TextConditionValueTag
    {
        FullText = 1 << 0,
    }
}
