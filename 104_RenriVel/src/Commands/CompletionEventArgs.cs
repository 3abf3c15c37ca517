using System;

namespace RenriVel.Commands
{
	/// <summary>
	/// Event arguments for command completion.
	/// </summary>
	public class CompletionEventArgs : EventArgs
	{
		private readonly CompletionStatus completionStatus;
		private readonly Exception exception;
		
		/// <summary>
		/// Constructs an instance of the <see cref="CompletionEventArgs"/>
		/// class.
		/// </summary>
		/// <param name="completionStatus">Completion status.</param>
		public CompletionEventArgs(CompletionStatus completionStatus)
		{
			// Faulted requires an exception, so only the exception constructor may produce it.
			if (completionStatus == CompletionStatus.Faulted)
				throw new ArgumentOutOfRangeException("completionStatus");

			this.completionStatus = completionStatus;
		}

		/// <summary>
		/// Constructs an instance of the <see cref="CompletionEventArgs"/>
		/// class.
		/// </summary>
		/// <param name="exception">Exception raised by the command.</param>
		public CompletionEventArgs(Exception exception)
		{
			// A faulted completion always carries the exception, which may be null only if a null
			// was passed in.
			this.completionStatus = CompletionStatus.Faulted;
			this.exception = exception;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="completionEventArgs">The event args to copy values from.</param>
		public CompletionEventArgs(CompletionEventArgs completionEventArgs)
		{
			completionStatus = completionEventArgs.CompletionStatus;
			exception = completionEventArgs.Exception;
		}

		/// <summary>
		/// Completion status.
		/// </summary>
		public CompletionStatus CompletionStatus
		{
			get
			{
				return completionStatus;
			}
		}

		/// <summary>
		/// Exception raised by the command.
		/// </summary>
		public Exception Exception
		{
			get
			{
				return exception;
			}
		}
	}
}
