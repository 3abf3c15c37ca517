using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// One option of a palette step: what is shown and searched, and the transition choosing it
    /// leads to. An option whose image carries its own colours (a folder's or a profile's) is made
    /// with acceptingInput false, so its image is not recoloured as a template.
    /// </summary>
    internal sealed class CommandPaletteStepOption : ICommandPaletteSuggestionItem
    {
        private readonly Func<CommandPaletteTransition> getTransition;

        public CommandPaletteStepOption(string title,
                                        string description,
                                        string searchText,
                                        RenriVel.Common.UI.ImageList.ImageList image,
                                        Func<CommandPaletteTransition> getTransition,
                                        string shortcutText = "",
                                        bool isDefault = false,
                                        bool acceptingInput = true)
        {
            Title = title;
            Description = description;
            Keywords = searchText;
            ImageList = image;
            this.getTransition = getTransition;
            ShortcutText = shortcutText ?? string.Empty;
            IsDefault = isDefault;
            CanUseImageAsTemplate = acceptingInput;
        }

        /// <summary>
        /// An option that shows a check state and a background colour, e.g. a category to tag with.
        /// </summary>
        public CommandPaletteStepOption(string title,
                                        string description,
                                        string searchText,
                                        RenriVel.Common.UI.ImageList.ImageList image,
                                        Func<CommandPaletteTransition> getTransition,
                                        string shortcutText,
                                        bool enabled,
                                        bool visible,
                                        Func<CheckState> getCheckState,
                                        Color? backgroundColor)
            : this(title, description, searchText, image, getTransition, shortcutText)
        {
            isSelectable = enabled;
            alwaysVisible = visible;
            this.getCheckState = getCheckState;
            this.backgroundColor = backgroundColor;
        }

        private readonly bool isSelectable = true;
        private readonly bool alwaysVisible;
        private readonly Func<CheckState> getCheckState;
        private readonly Color? backgroundColor;

        public string Title { get; }

        public string Description { get; }

        public string Keywords { get; }

        public string ShortcutText { get; }

        public RenriVel.Common.UI.ImageList.ImageList ImageList { get; }

        public bool CanUseImageAsTemplate { get; }

        /// <summary>The option to select when the step opens without a selected option.</summary>
        public bool IsDefault { get; }

        public bool IsSelectable => isSelectable;

        public bool AlwaysVisible => alwaysVisible;

        public CheckState? CheckState => getCheckState?.Invoke();

        public Color? BackgroundColor => backgroundColor;

        public CommandPaletteTransition GetTransition() => getTransition();

        public bool Matches(string text) => CommandPaletteSearch.Matches(Title, Keywords, text);

        public double GetScore(string text) => CommandPaletteSearch.GetScore(Title, Keywords, text);
    }
}
