using System;
using System.Runtime.Serialization;
using RenriVel.Resources;

namespace RenriVel.Commands
{
	/// <summary>
	/// Thrown when operation was canceled.
	/// </summary>
	[Serializable]
	class CommandAbortedException : MailExceptions.Exception
	{
		/// <summary>
		/// Constructs an instance of the <see cref="CommandAbortedException"/>
		/// class.
		/// </summary>
		public CommandAbortedException()
			: base(Resources.Commands.CommandWasAbortedAndExecute)
		{
		}

		/// <summary>
		/// Constructs an instance of the <see cref="CommandAbortedException"/>
		/// class.
		/// </summary>
		/// <param name="innerException"></param>
		public CommandAbortedException(Exception innerException)
			: base(Resources.Commands.CommandWasAbortedAndExecute, innerException)
		{
		}

		/// <summary>
		/// Constructs a new <see cref="CommandAbortedException"/> instance that has been serialized.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the
		/// exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the
		/// source or destination.</param>
		protected CommandAbortedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
