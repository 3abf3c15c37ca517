/*
 * Lists palette entries for a context, given search text that is empty by default.
 */
using System.Collections.Generic;

namespace RenriVel.UI.CommandPalette
{
    internal interface ICommandPaletteCatalog
    {
        IReadOnlyList<ICommandPaletteEntry> GetEntries(CommandPaletteContext context, string text = "");
    }
}
