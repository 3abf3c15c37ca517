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
		/// Each change fires an -ing event before the store and an -ed event after it;
		/// RemoveComplete and ModifyComplete mark the end of the whole batch.
		/// </summary>
		event EventHandler<ItemEventArgs<T>> AddingItems;
		event EventHandler<ItemEventArgs<T>> AddedItems;
		event EventHandler<ItemEventArgs<T>> RemovingItems;
		event EventHandler<ItemEventArgs<T>> RemovedItems;
		event EventHandler<ItemEventArgs<T>> RemoveComplete;
		event EventHandler<ItemPropertyChangedEventArgs<T>> ModifyingItems;
		event EventHandler<ItemPropertyChangedEventArgs<T>> ModifiedItems;
		event EventHandler<ItemPropertyChangedEventArgs<T>> ModifyComplete;

		/// <summary>
		/// Stores the specified instances.
		/// </summary>
		/// <typeparam name="ST">type of the items added.</typeparam>
		/// <param name="senderContext">Context of the startup requester.</param>
		/// <param name="items">Items to add.</param>
		/// <returns>An enumerable set of items added.</returns>
		IEnumerable<T> Add<ST>(object senderContext, IEnumerable<ST> items) where ST : T;

		/// <summary>
		/// Stores the specified instances.
		/// </summary>
		/// <typeparam name="ST">type of the items added.</typeparam>
		/// <param name="senderContext">Context of the startup requester.</param>
		/// <param name="items">Items to add.</param>
		/// <param name="storeCallback">A callback taking into account to perform the store. Basically a method
		/// capable of custom manual storage and full control to assign the instances to a transaction in which
		/// the repository respects the result of the callback for both storage of the item and events.<c>null</c> if not applicable.</param>
		/// <returns>An enumerable set of items added.</returns>
		IEnumerable<T> Add<ST>(object senderContext, IEnumerable<ST> items, Action<IEnumerable<T>> storeCallback) where ST : T;

		/// <summary>
		/// Removes the specified set from the repository.
		/// </summary>
		/// <param name="senderContext">Context of the startup requester.</param>
		/// <param name="items">Items to remove.</param>
		/// <typeparam name="ST"></typeparam>
		void Remove<ST>(object senderContext, IEnumerable<ST> items) where ST : T;

		/// <summary>
		/// Modifies the specified set of items.
		/// </summary>
		/// <param name="senderContext">Context of the startup requester.</param>
		/// <param name="propertyNames">Property names to modify.</param>
		/// <param name="items">Items to modify.</param>
		/// <typeparam name="ST"></typeparam>
		void Modify<ST>(object senderContext, IEnumerable<ST> items, IEnumerable<string> propertyNames) where ST : T;

		/// <summary>
		/// Looks up the query in the cache.
		/// </summary>
		/// <param name="query">The query to search for.</param>
		/// <returns>The cached or new set if the query wasn not found in the cache.</returns>
		IEnumerable<T> Find(QueryDefinition query);

		/// <summary>
		/// Finds oids looking up by queries and sorting it in the process.
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="sortKeys">The sortkeys. If <c>null</c> the no sorting is made.</param>
		/// <returns>A list with the attained filtered oids.</returns>
		/// <exception cref="OperationCanceledException">If the cancellation token is invoked.</exception>
		List<SortKey> FindOids(QueryCondition condition, CancellationToken cancellationToken, params SortField[] sortKeys);

		/// <summary>
		/// Fetches the first value from the transaction given the provided <see paramref="oid"/>
		/// ignoring any modifications done to the item.
		/// </summary>
		/// <param name="oid">The item to retrieve.</param>
		/// <returns>The item or <c>null</c> if not found.</returns>
		T Revert(ulong oid);

		/// <summary>
		/// Returns the item with the oid, or null when the repository holds none.
		/// </summary>
		T FindByOid(ulong oid);
		/// <summary>
		/// Counts the items that match the query without loading them.
		/// </summary>
		ulong GetCount(QueryDefinition query);
		/// <summary>
		/// Largest value of the named property among the items that match the query.
		/// </summary>
		ulong GetMax(string propertyName, QueryDefinition query);
	}
}
