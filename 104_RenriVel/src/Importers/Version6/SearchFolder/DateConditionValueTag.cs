/*
 * Combinable flags for date condition values; None has every bit clear.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
    [Flags]
    public enum DateConditionValueTag
    {
        None = 0,
        NoEmpty = 1 << 0,
        Inclusive = 1 << 1,
    }
}
