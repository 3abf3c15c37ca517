/*
 * Event arguments that carry the collection view an event is about; only the constructor sets the
 * view.
 */
using System;

namespace RenriVel.Storage.Views;

public class CollectionViewEventArgs<TItem> : EventArgs
{
   public CollectionViewEventArgs(ICollectionView<TItem> collectionView)
   {
      this.CollectionView = collectionView;
   }

   public ICollectionView<TItem> CollectionView { get; private set; }
}
