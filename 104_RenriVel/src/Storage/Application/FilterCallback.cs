namespace RenriVel.Storage.Application
{
	/// <summary>
	/// WPF style item view filter callback
	/// </summary>
	/// <typeparam name="TItem">Item type</typeparam>
	/// <param name="item">Item</param>
	/// <returns>Test result true or false</returns>
	public delegate bool FilterCallback<TItem>(TItem item);
}
