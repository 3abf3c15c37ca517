/*
 * A suggestion item with an id and an order that checks availability in a context and returns a
 * transition when activated.
 */
namespace RenriVel.UI.CommandPalette
{
    internal interface ICommandPaletteEntry : ICommandPaletteSuggestionItem
    {
        string Id { get; }
        int Order { get; }
        bool IsAvailable(CommandPaletteContext context);
        CommandPaletteTransition Activate(CommandPaletteContext context);
    }
}
