using System;

namespace NSkype
{
	/// <summary>The exception that is thrown when the connection to Skype is lost.</summary>
	[Serializable]
	public class NotAttachedException : SkypeException
	{
		#region Constructors

		/// <summary>Initializes a new instance of the <see cref="NotAttachedException"/> class.</summary>
		public NotAttachedException()
			: base("Skype is not attached") {}

		/// <summary>Initializes a new instance of the <see cref="NotAttachedException"/> class with a specified error message and an inner exception.</summary>
		/// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
		public NotAttachedException(Exception innerException)
			: base("Skype is not attached", innerException) {}

		#endregion
	}
}
