/*
 * Holds the parameters of one history query. These are the UI dispatcher, the providers to ask,
 * the owner whose history is wanted, a filter string, and flags for outgoing, incoming, others'
 * conversations, whole-domain listing and canonical search. Each value is set once in the
 * constructor and is read-only to outside code.
 */
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using RenriVel.UI.History.Provider;

namespace RenriVel.UI.History
{
    public class HistoryRequest<THistoryItem>
    {
        /// <summary>
        /// Arguments are stored without checks; listOutgoing comes before listIncoming in the
        /// parameter list, so positional call sites must follow that order.
        /// </summary>
        public HistoryRequest(IUIDispatcher dispatcher, IList<BaseHistoryProvider<THistoryItem>> providers, HistoryOwner owner, string filter, bool listOutgoing, bool listIncoming, bool listOthersConversations, bool listWholeDomain, bool useCanoncicalSearch)
        {
            Dispatcher = dispatcher;
            Providers = providers;
            Owner = owner;
            Filter = filter;
            ListIncoming = listIncoming;
            ListOutgoing = listOutgoing;
            ListOthersConversations = listOthersConversations;
            ListWholeDomain = listWholeDomain;
            UseCanonicalSearch = useCanoncicalSearch;
        }

        public HistoryOwner Owner { get; private set; }

        public IUIDispatcher Dispatcher { get; private set; }

        public IList<BaseHistoryProvider<THistoryItem>> Providers { get; private set; }

        public bool ListOutgoing { get; private set; }

        public bool ListIncoming { get; private set; }

        public bool ListOthersConversations { get; private set; }

        public bool ListWholeDomain { get; private set; }

        public string Filter { get; private set; }

        public bool UseCanonicalSearch { get; private set; }
    }
}
