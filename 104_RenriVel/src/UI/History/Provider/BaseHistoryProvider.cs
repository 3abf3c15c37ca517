/*
 * Base for history sources; LoadAsync returns views of loaded items as an asynchronous stream.
 */
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Views;
using System.Collections.Generic;

namespace RenriVel.UI.History.Provider
{
	public abstract class BaseHistoryProvider<TItem>
	{
		public abstract IAsyncEnumerable<ICollectionView<TItem>> LoadAsync(HistoryRequest<TItem> request);

	}
}
