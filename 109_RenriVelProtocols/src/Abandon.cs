/*
 * Runs a caller's action on a separate background thread when Enabled is set, so the caller can
 * stop waiting for it. The caller blocks until the action finishes or its token is cancelled.
 * After cancellation it waits a short grace period, then returns and leaves any unfinished thread
 * running. Exceptions from the worker are caught and rethrown on the caller's thread.
 */
using RenriVel.Commands;
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace RenriVel.Protocols
{
	public static class Abandon
	{
		public const int DefaultTimeout = 250;
		private static bool enabled;

		public static bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				// Only a real change is logged, so setting the same value again stays quiet.
				if (enabled != value)
				{
					enabled = value;
					Console.WriteLine("Abandoning " + (enabled ? "enabled" : "disabled"));
				}
			}
		}

		public static int Timeout
		{
			get;
			set;
		}
		= DefaultTimeout;

		/// <summary>
		/// With Enabled off, each entry point runs the action directly on the caller's thread.
		/// </summary>
		public static void WhenTimesOut(Action action, string text, int timeout = DefaultTimeout)
		{
			if (Enabled)
			{
				// CancellationToken.None never signals, so here the wait ends only when the action
				// finishes.
				Wrap((a, b) => action(), text, timeout, false)(null, CancellationToken.None);
			}
			else
			{
				action();
			}
		}

		public static void WhenCancelled(Action<CancellationToken> action, CancellationToken cancellationToken, string text = "", int timeout = DefaultTimeout)
		{
			if (Enabled)
			{
				Wrap((a, b) => action(b), text, timeout)(null, cancellationToken);
			}
			else
			{
				action(cancellationToken);
			}
		}

		public static void WhenCancelled(Action<WorkerStatus, CancellationToken> action, WorkerStatus status, CancellationToken token, string text = "", int timeout = DefaultTimeout)
		{
			if (Enabled)
			{
				Wrap(action, text, timeout)(status, token);
			}
			else
			{
				action(status, token);
			}
		}

		public static Action<WorkerStatus, CancellationToken> Wrapper(Action<WorkerStatus, CancellationToken> action, string text = "", int timeout = DefaultTimeout)
		{
			if (!Enabled)
			{
				return action;
			}

			return Wrap(action, text, timeout);
		}

		private static Action<WorkerStatus, CancellationToken> Wrap(Action<WorkerStatus, CancellationToken> action, string text = "", int timeout = DefaultTimeout, bool requireToken = true)
		{
			return (status, cancellationToken) =>
			{
				int tid = Thread.CurrentThread.ManagedThreadId;
				int atid = 0;
				var doneEvent = new ManualResetEvent(false);

				// Copy start time because the cancellation token timer
				// keeps running for the original expiry time at the time
				// of token creation.
				DateTime time = DateTime.MinValue;
				cancellationToken.Register(() => time = DateTime.UtcNow);

				bool abandoned = false;
				Exception exception = null;

				var workerThread = new Thread(() =>
				{
					atid = Thread.CurrentThread.ManagedThreadId;

					try
					{
						action(status, cancellationToken);
					}
					catch (Exception ex)
					{
						exception = ex;
					}

					doneEvent.Set();
				})
				{ Name = $"Watchdogged Action {tid} {text}", IsBackground = true };

				workerThread.Start();

				// Index 0 means cancellation won the race against completion.
				if (WaitHandle.WaitAny(new[] { cancellationToken.WaitHandle, doneEvent }) == 0)
				{
					time = DateTime.UtcNow;

					// The grace period is the smaller of the two timeouts in milliseconds, e.g.
					// Timeout 250 and timeout 1000 give 250.
					bool normalExit = WaitHandle.WaitAny(new[] { doneEvent }, Math.Min(Timeout, timeout)) == 0;

					if (!normalExit)
					{
						abandoned = true;
					}
				}

				// If the worker was left running, an exception it throws later is not rethrown
				// here.
				if (exception != null)
				{
					ExceptionDispatchInfo.Capture(exception).Throw();
				}
			};
		}
	}
}
