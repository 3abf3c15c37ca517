/*
 * An immutable pair of a status and a message text, both set in the constructor and exposed
 * through read-only properties.
 */
namespace RenriVel.Imap.Base
{
	public sealed class BasicResponse
	{
		private readonly string status;
		private readonly string message;

		public string Status
		{
			get { return status; }
		}

		public string Message
		{
			get { return message; }
		}

		public BasicResponse(string status, string message)
		{
			this.status = status;
			this.message = message;
		}
	}
}
