using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// All the palette's entries (every entry class of the palette, made once with the shortcut
    /// resolver); offers those available in the context that match the typed text, best match
    /// first, and in their order when nothing is typed.
    /// </summary>
    internal sealed class CommandPaletteCatalog : ICommandPaletteCatalog
    {
        private readonly IReadOnlyList<ICommandPaletteEntry> entries;

        public CommandPaletteCatalog(ICommandPaletteShortcutResolver shortcutResolver)
        {
            entries = typeof(ICommandPaletteEntry).Assembly.GetTypes()
                .Where(type => typeof(ICommandPaletteEntry).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface &&
                               type.GetConstructor(new[] { typeof(ICommandPaletteShortcutResolver) }) != null)
                .Select(type => (ICommandPaletteEntry)Activator.CreateInstance(type, shortcutResolver))
                .OrderBy(entry => entry.Order)
                .ToList();
        }

        public IReadOnlyList<ICommandPaletteEntry> GetEntries(CommandPaletteContext context, string text = "")
        {
            var available = entries.Where(entry => entry.IsAvailable(context));
            if (string.IsNullOrWhiteSpace(text))
                return available.ToList();

            return available.Where(entry => entry.AlwaysVisible || entry.Matches(text))
                            .OrderByDescending(entry => entry.GetScore(text))
                            .ThenBy(entry => entry.Order)
                            .ToList();
        }
    }
}
