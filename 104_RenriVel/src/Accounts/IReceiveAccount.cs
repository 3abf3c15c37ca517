/*
 * Declares blocking and asynchronous receiving, where each received item is reported through the
 * supplied handler.
 */
namespace RenriVel.Accounts
{
	using System;
	
	using RenriVel.Storage;
	
	public interface IReceiveAccount<TItem> : IAccount
	{
		void Receive(System.EventHandler<ItemEventArgs<TItem>> receivedItem);

		void ReceiveAsync(EventHandler<ItemEventArgs<TItem>> receivedItem);
	}
}
