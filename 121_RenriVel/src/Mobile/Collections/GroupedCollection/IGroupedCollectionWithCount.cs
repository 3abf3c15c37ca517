/*
 * Reports separate counts for the items and for the groups of a collection.
 */
namespace RenriVel.Mobile.Collections.GroupedCollection
{
    public interface IGroupedCollectionWithCount
    {
        int ItemsCount { get; }

        int GroupsCount { get; }
    }
}
