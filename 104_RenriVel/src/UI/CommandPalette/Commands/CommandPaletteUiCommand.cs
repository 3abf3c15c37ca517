using System;
using RenriVel.UI.Forms;

namespace RenriVel.UI.CommandPalette.Commands
{
    /// <summary>
    /// A command chosen in the palette, run on the main window: it opens a window, creates an item
    /// or hands a command to the active view, as the matching menu item does.
    /// </summary>
    public class CommandPaletteUiCommand : IApplicationCommand
    {
        private readonly Action<formMain> execute;

        public CommandPaletteUiCommand(Action<formMain> execute)
        {
            this.execute = execute;
        }

        internal void Execute(formMain mainForm)
        {
            execute(mainForm);
        }
    }

    /// <summary>Sets how conversations are shown, in every view.</summary>
    public sealed class SetConversationsModeUiCommand : CommandPaletteUiCommand
    {
        public SetConversationsModeUiCommand(RenriVel.Settings.ConversationsModeOptions mode)
            : base(mainForm => mainForm.SetUseConversations(mode, true))
        {
            Mode = mode;
        }

        public RenriVel.Settings.ConversationsModeOptions Mode { get; }
    }
}
