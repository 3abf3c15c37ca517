using System;
using System.Diagnostics;

namespace RenriVel.Protocols.Common
{
	/// <summary>
	/// Times a block of work in a using statement: a block that runs longer than its limit is written to the debug
	/// output, with its name and the time it took, when it ends.
	/// </summary>
	internal static class WatchDog
	{
		public static IDisposable DebugWatch(string name, int limitMilliseconds) => new Watch(name, limitMilliseconds);

		private sealed class Watch : IDisposable
		{
			private readonly string name;
			private readonly int limitMilliseconds;
			private readonly Stopwatch stopwatch = Stopwatch.StartNew();

			public Watch(string name, int limitMilliseconds)
			{
				this.name = name;
				this.limitMilliseconds = limitMilliseconds;
			}

			public void Dispose()
			{
				stopwatch.Stop();
				if (stopwatch.ElapsedMilliseconds > limitMilliseconds)
					Debug.WriteLine($"WatchDog: {name} took {stopwatch.ElapsedMilliseconds} ms (limit {limitMilliseconds} ms)");
			}
		}
	}
}
