using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;

namespace RenriVel.UI.CommandPalette.Commands
{
    /// <summary>
    /// The items the tag and untag commands act on: the selection of the active view (messages,
    /// events, contacts or notes) with the item type it is of; null when nothing categorizable is
    /// selected.
    /// </summary>
    internal static class CommandPaletteCategorySelection
    {
        public static (ItemType ParentType, IReadOnlyList<ICategorizableItem> Items)? Resolve(CommandPaletteContext context)
        {
            if (context == null)
                return null;

            if (context.MailView != null)
                return Of(ItemType.Mail, context.MailView.GetActionableItems().Cast<ICategorizableItem>());
            if (context.CalendarView != null)
                return Of(ItemType.Event, context.CalendarView.SelectedItems.Cast<ICategorizableItem>());
            if (context.ContactView != null)
                return Of(ItemType.Contact, context.ContactView.SelectedItems.Cast<ICategorizableItem>());
            if (context.NoteView != null)
                return Of(ItemType.Note, context.NoteView.SelectedItems.Cast<ICategorizableItem>());
            return null;
        }

        private static (ItemType, IReadOnlyList<ICategorizableItem>)? Of(ItemType type, IEnumerable<ICategorizableItem> items)
        {
            var list = items.ToArray();
            return list.Length > 0 ? (type, list) : null;
        }
    }
}
