using System;
using System.Collections.Generic;
using System.Threading;

namespace RenriVel.Storage.Application
{
	/// <summary>
	/// Provides a scope for folder events to be synchronized onto the task queue thread.
	/// This allows lock-free execution of the given events which prevents the risk of deadlock.
	/// </summary>
	public class EventScope : IDisposable
	{
		private Boolean onTaskQueueThread;
		private Queue<EnqueuedEvent> events;

		[ThreadStatic] private static EventScope topEventScope;

		private class EnqueuedEvent
		{
			public Delegate Method { get; set; }
			public Object[] Parameters { get; set; }

			public Object BarrierLock { get; set; }
			public Boolean BarrierLocked { get; set; }
			public Object BarrierUnlock { get; set; }
			public Boolean BarrierUnlocked { get; set; }
		}

		/// <summary>
		/// Initializes an instance of the <see cref="EventScope" /> class.
		/// </summary>
		public EventScope()
		{
			this.events = new Queue<EnqueuedEvent>();

			// Events raised on the task queue thread itself need no barrier, since that thread
			// cannot wait on itself.
			this.onTaskQueueThread = Folder.taskQueue.thread == Thread.CurrentThread;

			// Only the outermost scope on this thread synchronizes with the task queue; nested
			// scopes just queue their events and run them on dispose.
			if (topEventScope == null)
				topEventScope = this;
		}

		/// <summary>
		/// Adds a delegate method that takes the specified parameters to the internal event queue.
		/// </summary>
		/// <param name="d">The delegate method.</param>
		/// <param name="args">The event parameters.</param>
		public void Enqueue(Delegate d, params Object[] args)
		{
			EnqueuedEvent enqueuedEvent = new EnqueuedEvent
			{
				Method = d,
				Parameters = args,
				BarrierLock = new Object(), BarrierLocked = false,
				BarrierUnlock = new Object(), BarrierUnlocked = false
			};

			// One blocking task is queued per event, so the task queue thread is parked once for
			// each event this scope will invoke.
			if (!onTaskQueueThread && topEventScope == this)
			{
				Folder.taskQueue.Enqueue(delegate
				{
					// Signals the disposing thread that the queue thread is now held, then waits
					// until that event has run.
					lock (enqueuedEvent.BarrierLock)
					{
						enqueuedEvent.BarrierLocked = true;
						Monitor.Pulse(enqueuedEvent.BarrierLock);
					}
					lock (enqueuedEvent.BarrierUnlock)
					{
						// The loop guards against spurious wakeups and against a pulse sent before
						// this wait began.
						while (!enqueuedEvent.BarrierUnlocked)
							Monitor.Wait(enqueuedEvent.BarrierUnlock);
					}
				});
			}

			events.Enqueue(enqueuedEvent);
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			while (events.Count > 0)
			{
				EnqueuedEvent enqueuedEvent = events.Dequeue();

				// Dispose must run on the thread that created the scope, because the barrier
				// checks read the thread-static top scope.
				if (!onTaskQueueThread && topEventScope == this)
				{
					// Lock the queue thread to ensure it's being held
					lock (enqueuedEvent.BarrierLock)
					{
						// Waits until the queued task is running, so the handler runs while the
						// queue thread does nothing else.
						while (!enqueuedEvent.BarrierLocked)
							Monitor.Wait(enqueuedEvent.BarrierLock);
					}
				}

				// ...and invoke the method inside the lock
				enqueuedEvent.Method.DynamicInvoke(enqueuedEvent.Parameters);

				if (!onTaskQueueThread && topEventScope == this)
				{
					// However release the queue thread immediately after invoking the method
					lock (enqueuedEvent.BarrierUnlock)
					{
						// Without this pulse the queue thread would stay blocked forever; if the
						// handler throws, this line is never reached and the queue thread stays
						// held.
						enqueuedEvent.BarrierUnlocked = true;
						Monitor.Pulse(enqueuedEvent.BarrierUnlock);
					}
				}
			}

			// Clearing the top scope lets the next scope on this thread become the synchronizing
			// one.
			if (topEventScope == this)
				topEventScope = null;
		}

		#endregion
	}
}
