/*
 * Holds one quick action's name, order, shortcut and content as mutable properties on a
 * RepositoryItem keyed by oid. The repository's Load builds one from a database row. Store uses
 * the oid-plus-item constructor to pair a newly issued key with the incoming item's values.
 */
namespace RenriVel.Storage.QuickAction.Data
{
    using RenriVel.Storage.Data;

    public class QuickActionRepositoryItem(
        ulong oid,
        string name,
        int order,
        int shortcut,
        string content)
        : RepositoryItem(oid),
        IQuickActionRepositoryItem
    {
        public QuickActionRepositoryItem(
            ulong oid,
            IQuickActionRepositoryItem item)
            : this(oid, item.Name, item.Order, item.Shortcut, item.Content)
        {
        }

        /// <inheritdoc />
        public string Name { get; set; } = name;

        /// <inheritdoc />
        public int Order { get; set; } = order;

        /// <inheritdoc />
        public int Shortcut { get; set; } = shortcut;

        /// <inheritdoc />
        public string Content { get; set; } = content;

        /// <inheritdoc />
        public override IRepositoryItem Copy()
        {
#pragma warning disable MA0003 // Add parameter name to improve readability
            // The copy takes this item's values but passes oid 0 instead of this item's oid.
            return new QuickActionRepositoryItem(0ul, Name, Order, Shortcut, Content);
#pragma warning restore MA0003 // Add parameter name to improve readability
        }
    }
}
