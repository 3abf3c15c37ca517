/*
 * Wraps an action so that disposal runs it, and each Dispose call runs it again.
 */
using System;

namespace RenriVel.Utils
{
	public class GenericDisposer : IDisposable
	{
		private readonly Action action;

		public GenericDisposer(Action action)
		{
			this.action = action;
		}

		public void Dispose()
		{
			action();
		}
	}
}
