using RenriVel.Accounts;
using System;
using System.Net;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// Translates MatrixException errors into human-readable error messages.
/// </summary>
internal static class MatrixErrorTranslator
{
	/// <summary>
	/// Translates a MatrixException into a more specific exception with a detailed error message.
	/// </summary>
	/// <param name="account">The account performing the request.</param>
	/// <param name="exception">The exception to translate.</param>
	/// <returns>A translated exception with detailed error information, or the original exception if not a MatrixException.</returns>
	public static Exception Translate(IAccount account, Exception exception)
	{
		// Non-Matrix exceptions pass through unchanged.
		if (exception is not MatrixException matrixEx)
			return exception;

		string? error = GetAccountErrorMessage(matrixEx.ErrorCode);
		// Only error codes with a dedicated message are wrapped; any other Matrix error is
		// returned as is.
		if (error != null)
			return new MatrixServerException(account, error, matrixEx);
		return exception;
	}

	/// <summary>
	/// Gets a user-facing error message from a MatrixException.
	/// </summary>
	/// <param name="account">The account performing the request.</param>
	/// <param name="exception">The exception to translate.</param>
	/// <returns>A human-readable error message.</returns>
	public static string GetUserMessage(IAccount account, Exception exception)
	{
		var translatedException = Translate(account, exception);

		if (translatedException is MatrixServerException matrixEx)
			return matrixEx.Message;

		// Anything without a dedicated message, Matrix or not, shows the generic text; the
		// server's own message is never used here.
		return Resources.Base.UnknownError;
	}

	/// <summary>
	/// Determines whether a MatrixException indicates that the access token was rejected
	/// and credentials should be re-authenticated.
	/// Returns false if the error is an account-state error (e.g. user deactivated),
	/// which requires human intervention rather than a token refresh.
	/// </summary>
	/// <param name="exception">The MatrixException to check.</param>
	/// <returns>True if the error indicates the access token was rejected and re-authentication is needed.</returns>
	public static bool RequiresCredentials(MatrixException exception)
	{
		// Any 401 that is not an account-state error should trigger re-auth
		// Account-state errors like M_USER_DEACTIVATED have their own dedicated messages
		return exception.StatusCode == HttpStatusCode.Unauthorized
			&& GetAccountErrorMessage(exception.ErrorCode) == null;
	}

	/// <summary>
	/// Null or unlisted codes return null, which callers read as no account-state error. Adding a
	/// code here also stops a 401 with that code from requiring re-authentication.
	/// </summary>
	private static string? GetAccountErrorMessage(string? errorCode)
	{
		// Codes match exactly and case-sensitively.
		return errorCode switch
		{
			"M_USER_DEACTIVATED" => Resources.Base.MatrixUserDeactivatedError,
			"M_USER_LOCKED" => Resources.Base.MatrixUserLockedError,
			"M_USER_SUSPENDED" => Resources.Base.MatrixUserSuspendedError,
			"M_RESOURCE_LIMIT_EXCEEDED" => Resources.Base.MatrixResourceLimitExceededError,
			"M_LIMIT_EXCEEDED" => Resources.Base.MatrixRateLimitedError,
			_ => null
		};
	}
}
