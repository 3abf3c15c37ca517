/*
 * Runs a Google API action as a command, retrying it after credential prompts and transient server
 * errors and turning other failures into OperationException. Execute loops: each pass makes sure a
 * password is set, asking the controller if not, then runs the action and breaks out once it
 * succeeds. Authorization failures ask for credentials again and loop. A 503, or a single
 * serviceLimit or backendError reason, backs off and retries at most twice. Web failures without
 * an HTTP response become ConnectionException, and aborts are rethrown unchanged.
 */
using System;
using System.Threading;
using RenriVel.Storage.Application;
using RenriVel.Commands;
using RenriVel.Accounts;
using Google.Apis.Requests;
using Google;
using System.Net;
using Google.GData.Apps.GoogleMailSettings;
using System.Linq;

namespace RenriVel.Protocols.Gdata
{
	class GenericGapiCommand : Command
	{
		#region Fields

		private readonly GdataAccount account;
		private readonly Action<WorkerStatus, CancellationToken> action;
		private readonly string errorString;
		private readonly object[] errorParams;

		#endregion

		#region Constructors

		public GenericGapiCommand(GdataAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorString, params object[] errorParams) :
			base(cancellationToken)
		{
			this.account = account;
			this.action = action;
			this.errorString = errorString;
			this.errorParams = errorParams;
		}

		#endregion

		#region Methods

		private bool ShouldRetry(GoogleApiRequestException e)
		{
			// Retry is allowed on a 503, or when the response carries exactly one error whose
			// reason is serviceLimit or backendError. Responses with several errors are never
			// retried.
			if (e.HttpStatusCode == HttpStatusCode.ServiceUnavailable)
            {
                return true;
            }

			if (e.RequestError != null
				&& e.RequestError.Errors != null
				&& e.RequestError.Errors.Count == 1)
			{
                if (e.RequestError.Errors[0].Reason == "serviceLimit"
                    || e.RequestError.Errors[0].Reason == "backendError")
                {
                    return true;
                }
            }
			return false;
		}

		public override void Execute(WorkerStatus status)
		{
			// Counts only retryable server failures; credential re-prompts do not increase it, so
			// those loop for as long as the user keeps supplying credentials.
			int tryCounter = 0;

			while (true)
			{
				try
				{
					if (!account.Credentials.PasswordIsSet &&
						!account.Controller.ReacquireCredentials(account.Credentials, account.Configuration.ProtocolName, null, CancellationToken))
					{
						throw new AbortedException("Authentication aborted");
					}

					action(status, CancellationToken);
				}
				catch (Google.GData.Client.InvalidCredentialsException e)
				{
					if (!account.Controller.ReacquireCredentials(account.Credentials, account.Configuration.ProtocolName, e.Message, CancellationToken))
					{
						throw new AbortedException("Authentication aborted");
					}
					continue;
				}
                catch (GoogleApiRequestException e)
                {
                    WebException webException = e.InnerException as WebException;
                    // Any web status other than ProtocolError means no HTTP response arrived, so
                    // this check runs before the status code is looked at.
                    if (webException != null
                        && webException.Status != WebExceptionStatus.ProtocolError)
                    {
                        throw new ConnectionException(account, e.Message, e);
                    }
                    else if (e.HttpStatusCode == HttpStatusCode.Unauthorized)
					{
						if (!account.Controller.ReacquireCredentials(account.Credentials, account.Configuration.ProtocolName, e.Message, CancellationToken))
						{
							throw new AbortedException("Authentication aborted");
						}
						continue;
					}
                    else if(e.RequestError != null
						 && e.RequestError.Errors != null
						 && e.RequestError.Errors.Count == 1
						 && e.RequestError.Errors[0].Reason == "notACalendarUser")
                    {
						throw new AbortedException("Service disabled");
                    }
					else if (ShouldRetry(e))
					{
						// The first retry waits 1000 ms plus 0–999 ms of random delay, and the
						// second waits 2000 ms plus random delay. On the third failure, or if
						// cancellation is signalled during the wait, control falls through to the
						// throw below.
						if (++tryCounter < 3)
						{
							if (!CancellationToken.WaitHandle.WaitOne((1 << (tryCounter - 1)) * 1000 + (new Random()).Next(1000)))
							{
								continue;
							}
						}
					}

					// errorString gets the error message as {0}, taken from RequestError when
					// present, with errorParams following as {1} onward.
					throw new OperationException(string.Format(errorString, (new object[] { e.RequestError != null ? e.RequestError.Message : e.Message })
						.Concat(errorParams).ToArray()), e);
                }
                catch (Exception e)
				{
					// Abort exceptions pass through unchanged so cancellation is not reported as
					// an operation failure.
					if (e is CommandAbortedException || e is AbortedException)
					{
						throw;
					}

					throw new OperationException(string.Format(errorString, (new object[] { e.Message }).Concat(errorParams).ToArray()), e);
				}
				// Reached only when the action completed without throwing.
				break;
			}
		}

		#endregion
	}
}
