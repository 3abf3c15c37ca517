/*
 * Runs an action against the older Google Data client library as a command, with credential
 * recovery, limited retries and exception translation. Execute loops: each pass makes sure a
 * password is set, runs the action, and breaks out once it succeeds. Invalid credentials, a
 * missing refresh_token argument or a BadAuthentication response ask for credentials again and
 * loop. 503 responses back off and retry at most twice. TLS trust and captcha failures abort, and
 * connection-level failures become ConnectionException. Other handled errors become
 * OperationException, and exceptions of types not caught here propagate unchanged.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using RenriVel.Storage.Application;
using RenriVel.Commands;
using RenriVel.Accounts;
using System.Linq;

namespace RenriVel.Protocols.Gdata
{
	class GenericGdataCommand : Command
	{
		#region Fields

		private readonly GdataAccount account;
		private readonly Action<WorkerStatus, CancellationToken> action;
		private readonly string errorString;
		private readonly object[] errorParams;

		#endregion

		#region Constructors

		public GenericGdataCommand(GdataAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams) :
			base(cancellationToken)
		{
			this.account = account;
			this.action = action;
			errorString = errorFormat;
			this.errorParams = errorParams;
		}

		#endregion

		#region Methods

		public override void Execute(WorkerStatus status)
		{
			// Counts 503 responses only; credential re-prompts do not increase it.
			int tryCounter = 0;

			while (true)
			{
				try
				{
					if (!account.Credentials.PasswordIsSet &&
						!account.Controller.ReacquireCredentials(account.Credentials, null, CancellationToken))
					{
						throw new AbortedException("Authentication aborted");
					}

					action(status, CancellationToken);
				}
				catch (Google.GData.Client.InvalidCredentialsException)
				{
					if (!account.Controller.ReacquireCredentials(account.Credentials, null, CancellationToken))
					{
						throw new AbortedException("Authentication aborted");
					}

					continue;
				}
				catch (ArgumentNullException e)
				{
					// A missing refresh_token is treated as missing credentials; any other null
					// argument becomes an OperationException.
					if (e.ParamName == "refresh_token")
					{
						if (!account.Controller.ReacquireCredentials(account.Credentials, null, CancellationToken))
						{
							throw new AbortedException("Authentication aborted");
						}

						continue;
					}

					throw new OperationException(string.Format(errorString, (new object[] { e.Message }).Concat(errorParams).ToArray()), e);
				}
				catch (Google.GData.Client.GDataRequestException e)
				{
					var webEx = e.InnerException as WebException;
					string responseString = null;

					if (webEx != null)
					{
						var httpResponse = webEx.Response as HttpWebResponse;

						if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
						{
							// Waits 1000 ms plus random delay on the first retry and 2000 ms plus
							// random delay on the second. Once retries run out or the wait is
							// cancelled, the 503 falls to the checks below and ends as an
							// OperationException, because it is a ProtocolError.
							if (++tryCounter < 3)
							{
								if (!CancellationToken.WaitHandle.WaitOne((1 << (tryCounter - 1)) * 1000 + (new Random()).Next(1000)))
								{
									continue;
								}
							}
						}

						// A certificate trust failure aborts outright instead of being reported as
						// a connection problem.
						if (webEx.Status == WebExceptionStatus.TrustFailure)
						{
							throw new AbortedException(e.Message);
						}
						else if (webEx.Status != WebExceptionStatus.ProtocolError)
						{
							throw new ConnectionException(account, e.Message, e);
						}
					}

					// Reading ResponseString can throw ArgumentException. That exception is
					// swallowed so the OperationException below is still thrown, with an empty
					// response body.
					try
					{
						responseString = e.ResponseString;

						// Only a response body ending in "=BadAuthentication", ignoring trailing
						// whitespace, triggers a credential prompt.
						if (responseString != null && responseString.TrimEnd().EndsWith("=BadAuthentication"))
						{
							if (!account.Controller.ReacquireCredentials(account.Credentials, null, CancellationToken))
							{
								throw new AbortedException("Authentication aborted");
							}

							continue;
						}
					}
					catch (ArgumentException)
					{
					}

					// The raw response body, or an empty string, is attached to the exception
					// along with the formatted message.
					throw new OperationException(account, string.Format(errorString, (new object[] { e.Message }).Concat(errorParams).ToArray()), responseString ?? string.Empty);
				}
				catch (Google.GData.Client.CaptchaRequiredException e)
				{
					// The captcha exception is reported to the worker status before the command
					// aborts.
					status.ReportException(e);
					throw new AbortedException(e.Message);
				}
				catch (Google.GData.Client.LoggedException e)
				{
					throw new OperationException(string.Format(errorString, (new object[] { e.Message }).Concat(errorParams).ToArray()), e);
				}
				catch (WebException e)
				{
					throw new OperationException(string.Format(errorString, (new object[] { e.Message }).Concat(errorParams).ToArray()), e);
				}
				catch (IOException e)
				{
					// I/O failures are treated as connection problems rather than operation
					// errors.
					throw new ConnectionException(account, e.Message, e);
				}
				break;
			}
		}

		#endregion
	}
}
