using System;
namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Exposes methods that repositories are required to contain in order
	/// to support optimization and maintenance.
	/// </summary>
    public interface IRepositoryBase : IDisposable
	{
		/// <summary>
		/// Gets the size of the repository in page units.
		/// </summary>
		/// <returns>The free page count.</returns>
		long GetFreePageCount();

		/// <summary>
		/// Rearranges trees in order to improve search query performance.
		/// </summary>
		/// <param name="pages">Page count to use in the optimization step.</param>
		/// <returns>The introduced page size increment.</returns>
        long Compact(long pages);
	}
}
