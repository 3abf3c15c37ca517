/*
 * Runs a delegate that calls the Google API client as a Command, looping until it succeeds or
 * fails for good. Missing or rejected credentials are reacquired through WorkerStatus, and the
 * action is run again. Transient service errors are retried up to twice with exponential backoff.
 * Other failures are turned into ConnectionException, AbortedException or an OperationException
 * built from the caller's format string.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using RenriVel.Commands;
using MailExceptions;
using Google;

namespace RenriVel.Protocols.Gdata {
	class GenericGapiCommand: Command {
		readonly GdataAccount account;
		readonly Action<WorkerStatus, CancellationToken> action;
		readonly string errorString;
		readonly object[] errorParams;

		public GenericGapiCommand(GdataAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorString, params object[] errorParams) : base(cancellationToken) {
			this.account = account;
			this.action = action;
			this.errorString = errorString;
			this.errorParams = errorParams;
		}

		/// <summary>
		/// Counts as transient an HTTP 503, or a response with exactly one error whose reason is
		/// serviceLimit or backendError.
		/// </summary>
		bool ShouldRetry(GoogleApiRequestException e) {
			if(e.HttpStatusCode == HttpStatusCode.ServiceUnavailable)
				return true;
			if(e.RequestError != null && e.RequestError.Errors != null && e.RequestError.Errors.Count == 1) {
				if(e.RequestError.Errors[0].Reason == "serviceLimit" || e.RequestError.Errors[0].Reason == "backendError")
					return true;
			}
			return false;
		}

		public override void Execute(WorkerStatus status) {
			var retry = 0;

			while(true) {
				try {
					// With no stored password the user is asked first, and declining aborts the
					// command.
					if(!account.Credentials.PasswordIsSet && !status.ReacquireCredentials(account.Credentials, account.ProtocolName, null))
						throw new AbortedException("Authentication aborted");
					action.Invoke(status, CancellationToken);
				} catch(Google.GData.Client.InvalidCredentialsException e) {
					if(!status.ReacquireCredentials(account.Credentials, account.ProtocolName, e.Message))
						throw new AbortedException("Authentication aborted");
					// Credential errors loop back with no retry limit; only declining the prompt
					// ends the loop.
					continue;
				} catch(GoogleApiRequestException e) {
					var wex = e.InnerException as WebException;
					// A WebException other than ProtocolError means the request never got an HTTP
					// answer, so it is a connection problem.
					if(wex != null && wex.Status != WebExceptionStatus.ProtocolError) {
						throw new ConnectionException(account, e.Message, e);
					}

					if(e.HttpStatusCode == HttpStatusCode.Unauthorized || e.RequestError != null && e.RequestError.Errors != null && e.RequestError.Errors.Count == 1 && e.RequestError.Errors[0].Reason == "notACalendarUser") {
						throw new AbortedException("Service disabled");
					}

					if(ShouldRetry(e)) {
						if(++retry < 3) {
							// Backoff: the first transient failure waits 1000 ms plus 0–999 random
							// ms, and the second waits 2000 ms plus the same jitter. The third
							// leaves retry at 3 and falls through to the error. If the token is
							// cancelled during the wait, WaitOne returns true and the error is
							// thrown too.
							if(!CancellationToken.WaitHandle.WaitOne((1 << (retry - 1)) * 1000 + new Random().Next(1000)))
								continue;
						}
					}

					// Placeholder {0} gets the API error message, or the exception message if
					// there is none, and errorParams fill {1} onward.
					var error = string.Format(errorString, new object[] { e.RequestError != null ? e.RequestError.Message : e.Message }.Concat(errorParams).ToArray());
					throw new OperationException(error, e);
				} catch(Exception e) {
					// Abort exceptions pass through unchanged; anything else is wrapped using the
					// same format rules.
					if(e is CommandAbortedException || e is AbortedException)
						throw;
					throw new OperationException(string.Format(errorString, new object[] { e.Message }.Concat(errorParams).ToArray()), e);
				}
				break;
			}
		}
	}
}
