/*
 * Event data pairing a history request with one collection view that a provider loaded for it;
 * both values are fixed at construction and exposed read-only.
 */
using System;

using RenriVel.Storage.Views;

namespace RenriVel.UI.History.Provider;

public class HistoryItemsEventArgs<TItem> : EventArgs
{
	private HistoryRequest<TItem> request;

	private ICollectionView<TItem> items;

	public HistoryRequest<TItem> Request
	{
		get
		{
			return this.request;
		}
	}

	public ICollectionView<TItem> Items
	{
		get
		{
			return this.items;
		}
	}

	public HistoryItemsEventArgs(HistoryRequest<TItem> request, ICollectionView<TItem> items)
	{
		this.request = request;
		this.items = items;
	}
}
