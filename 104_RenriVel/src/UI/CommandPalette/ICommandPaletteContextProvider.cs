/*
 * Builds a palette context, optionally for an owner control, which defaults to null.
 */
using System.Windows.Forms;

namespace RenriVel.UI.CommandPalette
{
    internal interface ICommandPaletteContextProvider
    {
        CommandPaletteContext GetContext(Control owner = null);
    }
}
