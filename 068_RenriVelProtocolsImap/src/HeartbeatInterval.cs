/*
 * Learns a keep-alive interval for pooled IMAP connections from their unplanned drops. Each added
 * connection takes the current interval; when its Completion result is false, the bounds shared
 * under the lock are narrowed and the interval moves to their midpoint.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap;

internal class HeartbeatInterval
{
	private readonly Lock _lock = new();

	private TimeSpan lowerBound;
	private TimeSpan upperBound;
	private TimeSpan noopInterval;

	public HeartbeatInterval(bool withIdle)
	{
		noopInterval = withIdle ? TimeSpan.FromMinutes(10) : TimeSpan.FromMinutes(5);
		lowerBound = TimeSpan.Zero;
		upperBound = TimeSpan.FromMinutes(29);
	}

	public void AddConnection(ConnectionPoolEntry connectionPoolEntry)
	{
		connectionPoolEntry.HeartbeatInterval = noopInterval;
		// Runs asynchronously on the default scheduler so the handler, which takes the lock, does
		// not run inline with whatever completes the task.
		connectionPoolEntry.Connection.Completion.ContinueWith(t =>
		{
			Connection_Disconnected(connectionPoolEntry, t.Result);
		}, CancellationToken.None, TaskContinuationOptions.RunContinuationsAsynchronously, TaskScheduler.Default);
	}

	private void Connection_Disconnected(ConnectionPoolEntry connectionPoolEntry, bool deliberate)
	{
		if (deliberate)
		{
			return;
		}

		var now = DateTime.UtcNow;
		var lastActivity = connectionPoolEntry.Connection.LastServerActivity;
		var inactivity = connectionPoolEntry.Connection.LongestServerInactivity;

		using (_lock.EnterScope())
		{
			// The longest silence the connection survived raises the floor; the silence at which
			// it dropped lowers the ceiling, and the floor is clipped so it never exceeds the
			// ceiling.
			if (inactivity > lowerBound)
			{
				lowerBound = inactivity;
			}

			var difference = now - lastActivity;
			if(difference < upperBound)
			{
				upperBound = difference;
				if (lowerBound > upperBound)
				{
					lowerBound = upperBound;
				}
				// Example: lowerBound 4 min and upperBound 10 min give 7 min; bounds of 0 and 60 s
				// give 30 s, which is raised to the 50-second minimum.
				noopInterval = TimeSpan.FromTicks(Math.Max((upperBound + lowerBound).Ticks / 2, TimeSpan.FromSeconds(50).Ticks));
			}
		}
	}

	public override string ToString()
	{
		return $"lowerBound: {lowerBound} upperBound: {upperBound} noopInterval: {noopInterval}";
	}
}
