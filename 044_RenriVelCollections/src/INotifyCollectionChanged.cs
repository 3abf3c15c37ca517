/*
 * Declares a typed collection-change event that subscribers can observe for item changes.
 */
namespace RenriVel.Collections
{
    public interface INotifyCollectionChanged<TItem>
    {
        public event EventHandler<NotifyCollectionChangedEventArgs<TItem>>? CollectionChanged;
    }
}
