/*
 * Declares the generic store that every typed repository shares. It covers change events, batch
 * add, remove and modify calls that carry an optional sender context, and queries by condition,
 * order, limit and oid. Through IRepositoryBase it is also disposable and compactable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Storage.Views;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Base interface for all repositories supporting a templated <see cref="View"/> and callback events.
	/// </summary>
	public interface IRepository<T> : IRepositoryBase
	{
		/// <summary>
		/// Each change fires an -ing event before the store (but for adding) and an -ed event after it.
		/// </summary>
		event EventHandler<ItemEventArgs<T>> AddedItems;
		event EventHandler<ItemEventArgs<T>> RemovingItems;
		event EventHandler<ItemEventArgs<T>> RemovedItems;
		event EventHandler<ItemPropertyChangedEventArgs<T>> ModifyingItems;
		event EventHandler<ItemPropertyChangedEventArgs<T>> ModifiedItems;

		/// <summary>
		/// Accepts items of any subtype ST and returns them typed as the base type T.
		/// </summary>
		IEnumerable<T> Add<ST>(object? senderContext, IEnumerable<ST> items) where ST : T;
		void Remove<ST>(object? senderContext, IEnumerable<ST> items) where ST : T;
		void Modify<ST>(object? senderContext, IEnumerable<ST> items, IReadOnlyList<string> propertyNames) where ST : T;

		IEnumerable<T> Find(QueryCondition? condition = null, OrderModifier? order = null, int? limit = null);
		/// <summary>
		/// Returns sort keys rather than items, built from the given sort fields, and the call can
		/// be cancelled.
		/// </summary>
		List<SortKey> FindOids(QueryCondition? condition, CancellationToken cancellationToken, params SortField[] sortKeys);
		List<SortKey> FindOids(QueryCondition? condition, OrderModifier? order, int? limit, CancellationToken cancellationToken, params SortField[] sortKeys);
		/// <summary>
		/// Hands each key to the callback instead of building a list.
		/// </summary>
		void IterateOids(Action<SortKey> callback, QueryCondition? condition, params SortField[] sortKeys);
		void IterateRecordIds(Action<RecordIds> callback, QueryCondition? condition);

		T Revert(ulong oid);
		T FindByOid(ulong oid);
		T[] FindByOids(IList<ulong> oids);
		/// <summary>
		/// This overload fills a caller-supplied array instead of returning a new one.
		/// </summary>
		void FindByOids(IList<ulong> oids, T[] items);
		ulong GetCount(QueryCondition? query);
		/// <summary>
		/// Returns the largest value of the named property among the items that match the query.
		/// </summary>
		ulong GetMax(string propertyName, QueryCondition? query);
		ulong GetMin(string propertyName, QueryCondition? query);
		IDictionary<string, string> GetStatistics(CancellationToken cancellationToken);
	}
}
