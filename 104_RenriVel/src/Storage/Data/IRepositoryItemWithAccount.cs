namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents a repository item that is associated with an account.
	/// </summary>
	public interface IRepositoryItemWithAccount : IRepositoryItem
	{
		/// <summary>
		/// Gets or sets the unique identifier of the account associated with this item.
		/// </summary>
		string AccountId { get; set;}
	}
}
