using System.Collections.Generic;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// A storage item that supports categorization.
	/// </summary>
	public interface ICategorizableRepositoryItem : IRepositoryItem
	{
		/// <summary>
		/// The category names assigned to the item.
		/// </summary>
		ISet<string> CategoryNames { get; }
	}
}
