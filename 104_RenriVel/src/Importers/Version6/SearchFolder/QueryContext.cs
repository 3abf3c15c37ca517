/*
 * A flags enum with one member, IdentifierFiltering, at bit zero.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
    [Flags]
    public enum QueryContext
    {
        IdentifierFiltering = 1 << 0,
    }
}
