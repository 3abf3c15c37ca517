/*
 * Event arguments that carry only the HistoryRequest they belong to, so a handler can match the
 * event to its query.
 */
namespace RenriVel.UI.History.Provider
{
    public class HistoryCompletedEventArgs<TItem> : EventArgs
    {
        HistoryRequest<TItem> request;
        public HistoryCompletedEventArgs(HistoryRequest<TItem> request)
        {
            this.request = request;
        }

        public HistoryRequest<TItem> Request
        {
            get
            {
                return request;
            }
        }
    }
}
