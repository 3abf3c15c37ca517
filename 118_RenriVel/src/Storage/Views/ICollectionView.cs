/*
 * Declares sorted, disposable, bindable list views whose order comes from per-item sort keys
 * compared by SortKeyComparer. The aggregated view also exposes its child views and an unordered
 * enumeration.
 */
using System;
using System.Collections.Generic;
using RenriVel.Collections;

namespace RenriVel.Storage.Views
{
    public interface ICollectionView<TItem> : IBindableList<TItem>, IDisposable
    {
        IComparer<SortKey> SortKeyComparer { get; }
        IList<SortKey> SortKeys { get; } 
        SortKey CreateSortKey(TItem item);
        void Resort();
        int Count { get; }
    }


    public interface IAggregatedCollectionView<TItem> : ICollectionView<TItem> where TItem : class
    {
        IList<ICollectionView<TItem>> Views { get; }
        IEnumerable<TItem> UnorderedEnumerable();
    }
}
