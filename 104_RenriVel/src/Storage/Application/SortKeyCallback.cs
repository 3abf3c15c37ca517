using System;

namespace RenriVel.Storage.Application
{
	/// <summary>
	/// Sort key value callback
	/// </summary>
	/// <typeparam name="TItem">Item type</typeparam>
	/// <param name="item">Item</param>
	/// <returns>Sort key value</returns>
	public delegate IComparable SortKeyCallback<TItem>(TItem item);
}
