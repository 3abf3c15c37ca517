using System;
using System.Runtime.Serialization;

namespace MailExceptions
{
	/// <summary>
	/// Base exception for mail operations.
	/// </summary>
	[Serializable]
	public class Exception : System.Exception
	{
		/// <summary>
		/// Constructs an instance of the <see cref="Exception"/> class.
		/// </summary>
		/// <param name="message">Error message.</param>
		public Exception(string message) : base(message)
		{
		}

		/// <summary>
		/// Constructs an instance of the <see cref="Exception"/> class.
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <param name="innerException">Exception that caused this one.</param>
		public Exception(string message, System.Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Constructs a new <see cref="Exception"/> instance that has been serialized.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information.</param>
		protected Exception(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
