/*
 * Scopes work that needs the synchronizer's online state to stay stable. Code already running on
 * one of the synchronizer's three queues skips the monitor and counts as online. Any other caller
 * holds onlineLock from construction until Dispose, so it must be disposed on the same thread that
 * created it.
 */
using System;
using System.Threading;
using RenriVel.Commands;

namespace RenriVel.Imap
{
	internal partial class Synchronizer
	{
		private class OnlineLock : IDisposable
		{
			private Synchronizer synchronizer;
			private bool inQueue;

			public OnlineLock(Synchronizer synchronizer)
			{
				this.synchronizer = synchronizer;
				SynchronizationQueue q = SynchronizationQueue.Current;

				if (q != null)
				{
					if (q == synchronizer.queueDownload || q == synchronizer.queueUpload || q == synchronizer.queueFastDownload)
					{
						inQueue = true;
					}
				}

				if (!inQueue)
				{
					Monitor.Enter(this.synchronizer.onlineLock);
				}
			}

			public void Dispose()
			{
				if (!inQueue)
				{
					Monitor.Exit(synchronizer.onlineLock);
				}
			}

			public bool IsOnline
			{
				get
				{
					return inQueue || synchronizer.online;
				}
			}
		}
	}
}
