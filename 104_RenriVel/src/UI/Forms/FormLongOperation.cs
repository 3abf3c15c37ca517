using System;
using System.Threading;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// The static entry of the long operations: runs the operation behind the progress window of
	/// <see cref="LongOperationService"/> and waits for it.
	/// </summary>
	public static class FormLongOperation
	{
		/// <summary>
		/// Runs the operation; it cannot be cancelled.
		/// </summary>
		public static void InitOperation(string text, Action operation)
		{
			new LongOperationService().InitOperation(text, operation);
		}

		/// <summary>
		/// Runs the operation; false when the user cancelled it.
		/// </summary>
		public static bool InitOperation(string text, Action<CancellationToken> operation)
		{
			return new LongOperationService().InitOperation(text, operation);
		}
	}
}
