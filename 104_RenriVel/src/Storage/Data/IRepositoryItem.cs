using RenriVel.Storage.Data;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Describes the minimum requirements for a storage item.
	/// </summary>
	public interface IRepositoryItem
	{
		/// <summary>
		/// Gets the unique object identifier.
		/// </summary>
		ulong Oid { get;}

		/// <summary>
		/// Gets a new instance that simulates a clone of this instance but does not relate
		/// to any of the original storage context information.
		/// </summary>
		IRepositoryItem Copy();
	}
}
