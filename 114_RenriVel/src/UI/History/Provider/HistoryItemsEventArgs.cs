/*
 * Event arguments that pair a history request with a collection view of items of the same item
 * type, so a handler gets results together with the request they answer. Both values are fixed at
 * construction.
 */
using RenriVel.Storage.Views;

namespace RenriVel.UI.History.Provider
{
    public class HistoryItemsEventArgs<TItem> : EventArgs
    {
        private HistoryRequest<TItem> request;
        private ICollectionView<TItem> items;

        public HistoryItemsEventArgs(HistoryRequest<TItem> request, ICollectionView<TItem> items)
        {
            this.request = request;
            this.items = items;
        }

        public HistoryRequest<TItem> Request
        {
            get
            {
                return request;
            }
        }

        public ICollectionView<TItem> Items
        {
            get
            {
                return items;
            }
        }
    }
}
