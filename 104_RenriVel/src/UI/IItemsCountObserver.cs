using System;

namespace RenriVel.UI
{
    public interface IItemsCountObserver
    {
        // handle ItemsCountChanged event before binding to the event source
        event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;
        /// <summary>
        /// Current counts; the event signals when these have changed.
        /// </summary>
        void GetItemsCount(out int unread, out int total);
    }
}
