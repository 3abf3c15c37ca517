/*
 * Bundles everything a history load needs: the UI dispatcher, the providers to query, the owner, a
 * text filter and flags for which conversations to include. Values are fixed at construction and
 * read by providers.
 */
using RenriVel.Logging;
using RenriVel.Storage.Views;
using RenriVel.UI.History.Provider;
using System.Collections.Generic;

namespace RenriVel.UI.History
{
	public class HistoryRequest<THistoryItem>
	{
		/// <summary>
		/// The boolean parameters come in a different order from the property assignments: outgoing
		/// comes before incoming, so callers must pass them positionally in this order.
		/// </summary>
		public HistoryRequest(IUIDispatcher dispatcher, IList<BaseHistoryProvider<THistoryItem>> providers, HistoryOwner owner, string filter, bool listOutgoing, bool listIncoming, bool listOthersConversations, bool listWholeDomain, bool useCanoncicalSearch)
		{
			this.Dispatcher = dispatcher;
			this.Providers = providers;
			this.Owner = owner;
			this.Filter = filter;
			this.ListIncoming = listIncoming;
			this.ListOutgoing = listOutgoing;
			this.ListOthersConversations = listOthersConversations;
			this.ListWholeDomain = listWholeDomain;
			this.UseCanonicalSearch = useCanoncicalSearch;
		}

		public HistoryOwner Owner { get; private set; }
		public IUIDispatcher Dispatcher { get; private set; }
		public IList<BaseHistoryProvider<THistoryItem>> Providers { get; private set; }
		public bool ListOutgoing { get; private set; } = false;
		public bool ListIncoming { get; private set; } = false;
		public bool ListOthersConversations { get; private set; } = false;
		public bool ListWholeDomain { get; private set; } = false;
		public string Filter { get; private set; }
		public bool UseCanonicalSearch { get; private set; }
	}
}
