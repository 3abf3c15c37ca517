using System.Collections.Generic;
using RenriVel.Collections;
using RenriVel.Mail;

namespace RenriVel.Storage.Application
{
	/// <summary>
	/// Lightweight item collection view interface. This interface should
	/// be extended to use the ObjectIds query to improve performance.
	/// </summary>
	public interface IItemCollectionView<TItem> : IBindableList<TItem>
	{
		/// <summary>
		/// Gets object ID's in lightweight collection. This can be used to
		/// implement a lightweight item view which is not backed by actual
		/// item instances.
		/// 
		/// The view will rather request the backing store directly from
		/// database in query stages ie. by ObjectIds or by a physical range.
		/// </summary>
		IEnumerable<ulong> ObjectIds { get; }

		/// <summary>
		/// Gets sort keys used for sorting the view
		/// </summary>
		IList<SortKey> SortKeys { get; }

		/// <summary>
		/// Causes re-sort of the view collection. Mainly used when
		/// delayed-load is enabled in the view and lazy item load
		/// must be caused.
		/// </summary>
		void Resort();
	}
}
