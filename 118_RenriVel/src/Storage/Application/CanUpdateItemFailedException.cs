/*
 * Exception for item operations that passes the account, message, item and unique item id
 * unchanged to ItemOperationException.
 */
namespace RenriVel.Storage.Application;

using System;
using RenriVel.Accounts;

[Serializable]
public class CanUpdateItemFailedException : ItemOperationException
{
	public CanUpdateItemFailedException(IAccount account, string message, object item, string uniqueItemId)
		: base(account, message, item, uniqueItemId)
	{
	}
}
