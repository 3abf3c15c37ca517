using System;
using System.Threading;

namespace RenriVel.Schedule.Itip
{
	/// <summary>
	/// What an iTIP message is processed against: the store holding the user's schedule objects,
	/// the user's calendar address and the address the message came from.
	/// </summary>
	public class ItipContext
	{
		private readonly ManualResetEventSlim synchronized = new(true);

		public ItipContext(ItipStore store, string? userAddressName, Uri userAddress, ItipContextFlags flags, Uri? senderAddress)
		{
			Store = store;
			UserAddressName = userAddressName;
			UserAddress = userAddress;
			Flags = flags;
			SenderAddress = senderAddress;
		}

		public ItipStore Store { get; }

		public string? UserAddressName { get; }

		public Uri UserAddress { get; }

		public ItipContextFlags Flags { get; }

		public Uri? SenderAddress { get; }

		/// <summary>
		/// Starts synchronizing the store; <see cref="WaitForSynchronization"/> waits for it to end.
		/// </summary>
		public void SynchronizeStore()
		{
			synchronized.Reset();
			Store.Synchronize(() => synchronized.Set());
		}

		/// <summary>
		/// Blocks until a synchronization started by <see cref="SynchronizeStore"/> has completed;
		/// returns at once when none is running.
		/// </summary>
		public void WaitForSynchronization()
		{
			synchronized.Wait();
		}
	}
}
