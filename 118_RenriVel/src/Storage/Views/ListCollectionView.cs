/*
 * Keeps a sorted list of sort keys for the items of an IList<TItem>, one key per item, and reacts
 * to change notifications from that list. The constructor subscribes to the list's changes, builds
 * a key for each item with the supplied function, sorts the keys and hands them to the base view.
 * The caller's Comparison is wrapped so the base can use it as an IComparer. Each later change
 * event is queued on the base's dispatcher queue for UpdateAndNotify. Dispose removes the
 * subscription before the base is disposed.
 */
using System;
using System.Collections.Generic;
using RenriVel.Collections;

namespace RenriVel.Storage.Views
{
   // Provides a collection view over a System.Collections.Generic.IList<T>
   // implementation. The IList<T> implementation is also assumed to implement
   // INotifyCollectionChanged most optimally. If the IList<T> implementation
   // does not support collection change notifications, then the IList<T> needs
   // to be wrapped such that it does.
   public class ListCollectionView<TItem> : BaseCollectionView<TItem>
   {
      private readonly IList<TItem> items;
      private readonly Func<TItem, SortKey> createSortKey;

      public ListCollectionView(IList<TItem> items, IUIDispatcher dispatcher, Func<TItem, SortKey> createSortKey, Comparison<SortKey> comparer) : base(dispatcher, new ComparisonComparer(comparer))
      {
         this.items = items;
         this.createSortKey = createSortKey;
         // For example, three items give three keys, which are then placed in the comparer's order
         // before SetSortKeys receives them.
         var sortKeys = new List<SortKey>();
         RegisterNotifications(items);
         foreach (var i in items)
         {
            sortKeys.Add(createSortKey(i));
         }
         sortKeys.Sort(SortKeyComparer);
         SetSortKeys(sortKeys);
      }

      public override void Dispose()
      {
         // Removing the handler means the source list no longer holds a reference to this view,
         // and later changes are not queued.
         UnregisterNotifications(items);
         base.Dispose();
      }

      private class ComparisonComparer : IComparer<SortKey>
      {
         private readonly Comparison<SortKey> comparison;

         public ComparisonComparer(Comparison<SortKey> comparison)
         {
            this.comparison = comparison;
         }

         public int Compare(SortKey x, SortKey y)
         {
            return comparison(x, y);
         }
      }

      public override SortKey CreateSortKey(TItem item)
      {
         return createSortKey(item);
      }

      private void RegisterNotifications(ICollection<TItem> items)
      {
         // A list without INotifyCollectionChanged<TItem> is accepted, but no change events from
         // it reach this view.
         if (items is INotifyCollectionChanged<TItem> negr)
         {
            negr.CollectionChanged += notifyItems_CollectionChanged;
         }
      }

      private void UnregisterNotifications(ICollection<TItem> items)
      {
         if (items is INotifyCollectionChanged<TItem> negr)
         {
            negr.CollectionChanged -= notifyItems_CollectionChanged;
         }
      }

      private void notifyItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<TItem> e)
      {
         // The change arguments are passed through DispatcherQueue to UpdateAndNotify rather than
         // being handled inside this event handler.
         DispatcherQueue.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), e);
      }
   }
}
