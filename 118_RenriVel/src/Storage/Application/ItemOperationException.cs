namespace RenriVel.Storage.Application;

using System;
using RenriVel.Accounts;

/// <summary>
/// An operation on one item failed. Keeps the item and its unique id, and the id of the account,
/// so that repeated reports of the same failure can be told apart from new ones.
/// </summary>
[Serializable]
public class ItemOperationException : OperationException
{
	public ItemOperationException(IAccount account, string message, object item, string? uniqueItemId)
		: base(account, message)
	{
		Item = item;
		UniqueItemId = uniqueItemId;
	}

	public object Item { get; }

	public string? UniqueItemId { get; }

	/// <summary>
	/// The configuration id of the account; empty when the failure belongs to no account.
	/// </summary>
	public string AccountId => Account?.Configuration.ConfigurationUID ?? string.Empty;
}
