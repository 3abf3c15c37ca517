using System.Collections.Generic;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// One step of a multi-step palette command: the search box's placeholder, the options to
    /// choose from and the option selected when the step opens (the current value, if any).
    /// </summary>
    internal sealed class CommandPaletteStep
    {
        public CommandPaletteStep(string placeholder, IReadOnlyList<CommandPaletteStepOption> options, CommandPaletteStepOption? selectedOption = null)
        {
            Placeholder = placeholder;
            Options = options;
            SelectedOption = selectedOption;
        }

        public string Placeholder { get; }

        public IReadOnlyList<CommandPaletteStepOption> Options { get; }

        public CommandPaletteStepOption? SelectedOption { get; }
    }
}
