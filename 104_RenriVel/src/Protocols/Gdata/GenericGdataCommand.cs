/*
 * Runs a delegate that calls the older GData client as a Command, with the same retry loop shape
 * as the Google API command. Credentials are reacquired when the client reports invalid
 * credentials, a missing refresh_token argument or a response body ending in "=BadAuthentication".
 * HTTP 503 is retried up to twice with backoff. A TLS trust failure or a captcha request aborts
 * the command. Other network and I/O failures become ConnectionException or OperationException.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using RenriVel.Commands;
using MailExceptions;
using Google.GData.Client;

namespace RenriVel.Protocols.Gdata {
	class GenericGdataCommand : Command {
		readonly GdataAccount account;
		readonly Action<WorkerStatus, CancellationToken> action;
		readonly string errorString;
		readonly object[] errorParams;

		public GenericGdataCommand(GdataAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
			: base(cancellationToken) {
			this.account = account;
			this.action = action;
			errorString = errorFormat;
			this.errorParams = errorParams;
		}

		public override void Execute(WorkerStatus status) {
			var retry = 0;

			while(true) {
				try {
					if(!account.Credentials.PasswordIsSet && !status.ReacquireCredentials(account.Credentials, account.ProtocolName, null))
						throw new AbortedException("Authentication aborted");
					action(status, CancellationToken);
				} catch(InvalidCredentialsException) {
					if(!status.ReacquireCredentials(account.Credentials, account.ProtocolName, null))
						throw new AbortedException("Authentication aborted");
					continue;
				} catch(ArgumentNullException e) {
					// Only a missing refresh_token is treated as an authentication problem; other
					// null arguments are ordinary errors.
					if(e.ParamName == "refresh_token") {
						if(!status.ReacquireCredentials(account.Credentials, account.ProtocolName, null))
							throw new AbortedException("Authentication aborted");
						continue;
					}
					throw new OperationException(string.Format(errorString, new object[] { e.Message }.Concat(errorParams).ToArray()), e);
				} catch(GDataRequestException e) {
					var wex = e.InnerException as WebException;
					if(wex != null) {
						var response = wex.Response as HttpWebResponse;
						// Because of the short-circuit, retry only counts 503 responses. After the
						// third one it falls through to the checks below.
						if(response != null && response.StatusCode == HttpStatusCode.ServiceUnavailable && ++retry < 3) {
							if(!CancellationToken.WaitHandle.WaitOne((1 << (retry - 1)) * 1000 + new Random().Next(1000)))
								continue;
						}

						// A certificate trust failure aborts the command instead of being reported
						// as a connection error.
						if(wex.Status == WebExceptionStatus.TrustFailure) {
							throw new AbortedException(e.Message);
						}

						if(wex.Status != WebExceptionStatus.ProtocolError) {
							throw new ConnectionException(account, e.Message, e);
						}
					}

					string responseString;
					// Reading ResponseString can throw ArgumentException; that is treated as
					// having no body.
					try {
						responseString = e.ResponseString;
						if(responseString != null && responseString.TrimEnd().EndsWith("=BadAuthentication")) {
							if(!status.ReacquireCredentials(account.Credentials, account.ProtocolName, null))
								throw new AbortedException("Authentication aborted");
							continue;
						}
					} catch(ArgumentException) {
						responseString = null;
					}

					var error = string.Format(errorString, new object[] { e.Message }.Concat(errorParams).ToArray());
					// The raw response body goes with the exception, or an empty string when there
					// is none.
					throw new OperationException(error, responseString ?? string.Empty);
				} catch(CaptchaRequiredException e) {
					// The captcha exception is passed to the status before aborting.
					status.ReportException(e);
					throw new AbortedException(e.Message);
				} catch(LoggedException e) {
					throw new OperationException(string.Format(errorString, new object[] { e.Message }.Concat(errorParams).ToArray()), e);
				} catch(WebException e) {
					throw new OperationException(string.Format(errorString, new object[] { e.Message }.Concat(errorParams).ToArray()), e);
				} catch(System.IO.IOException e) {
					throw new ConnectionException(account, e.Message, e);
				}
				break;
			}
		}
	}
}
