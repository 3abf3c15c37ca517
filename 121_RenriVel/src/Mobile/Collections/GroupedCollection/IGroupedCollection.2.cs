/*
 * Exposes the underlying typed bindable list of items behind a grouped collection.
 */
using RenriVel.Collections;

namespace RenriVel.Mobile.Collections.GroupedCollection
{
    public interface IGroupedCollection<T>
    {
        IBindableList<T> BaseCollection { get; }
    }
}
