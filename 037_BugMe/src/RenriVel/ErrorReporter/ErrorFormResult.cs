/*
 * Immutable result of an error form: the entered description and email, plus whether to send the
 * error and whether to restart.
 */
namespace RenriVel.ErrorReporter
{
	public class ErrorFormResult
	{
		public ErrorFormResult(string description, bool sendError, string email, bool restart)
		{
			Description = description;
			SendError = sendError;
			Email = email;
			Restart = restart;
		}

		public string Description { get; }
		public bool SendError { get; }
		public string Email { get; }
		public bool Restart { get; }
	}
}
