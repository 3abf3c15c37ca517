using System;
using System.Windows.Forms;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// What choosing a palette entry or step option leads to: run a command (the palette closes
    /// and hands it to the caller), show a further step, or show a dialog whose result (a command,
    /// or null when cancelled) is then run.
    /// </summary>
    internal abstract record CommandPaletteTransition
    {
        private CommandPaletteTransition()
        {
        }

        /// <summary>Closes the palette and runs <paramref name="Command"/>.</summary>
        public sealed record ExecuteCommand(IApplicationCommand Command) : CommandPaletteTransition;

        /// <summary>Replaces the palette's list by the options of <paramref name="Step"/>.</summary>
        public sealed record ShowStep(CommandPaletteStep Step) : CommandPaletteTransition;

        /// <summary>Shows a dialog owned by the palette; its command, if any, is run.</summary>
        public sealed record ShowDialog(Func<IWin32Window, IApplicationCommand?> Show) : CommandPaletteTransition;
    }
}
