/*
 * Exposes the ungrouped items as objects, for callers that lack the item type.
 */
namespace RenriVel.Mobile.Collections.GroupedCollection;

public interface IGroupedCollection
{
    IEnumerable<object> BaseObjectCollection { get; }
}
