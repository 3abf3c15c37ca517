/*
 * Runs a Graph action as a command and keeps retrying it until it returns or a failure is judged
 * final. Untrusted certificates go to the account controller for a decision. A 401 triggers
 * credential reacquisition. I/O failures, throttling and server errors are retried against a
 * shared try counter. Cancellation becomes CommandAbortedException, and anything else is wrapped
 * in OperationException with a message from FormatErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Kiota.Abstractions;

namespace RenriVel.Protocols.MSGraph
{
	internal class GenericMSGraphCommand(MSGraphAccount account,
		Action<WorkerStatus, CancellationToken> action,
		CancellationToken cancellationToken,
		string errorString,
		params object[] errorParams) : Command(cancellationToken)
	{
		private readonly MSGraphAccount account = account;
		private readonly Action<WorkerStatus, CancellationToken> action = action;
		private readonly string errorString = errorString;
		private readonly object[] errorParams = errorParams;

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="status">The worker status</param>
		public override void Execute(WorkerStatus status)
		{
			// Counts retries for I/O failures and for throttled or server-error responses
			// together; successful re-authentication resets it to zero so credential round-trips
			// don't use up the budget.
			int tries = 0;
			while (true)
			{
				try
				{
					action(status, CancellationToken);
					return;
				}
				catch (UntrustedCertificateException e)
				{
					// The chain is built before asking the controller and disposed in the finally
					// block, whether the certificate is accepted and the action retried or the
					// command aborts.
					X509Chain? chain = e.ValidationInfo.BuildChain();
					try
					{
						List<X509Certificate>? certificates = null;

						// If no specific CA certificate is set, try to load the default from
						// the account configuration.

						byte[]? trustedCA = account.MSGraphConfiguration.TrustedCACertificate;
						if (trustedCA == null)
						{
							if (account.BindingAccount?.Configuration is MSGraphAccountConfiguration oauthConfiguration)
							{
								trustedCA = oauthConfiguration.TrustedCACertificate;
							}
						}

						// If we have a certificate, add it as expected root
						if (trustedCA != null)
						{
							try
							{
								certificates = [X509CertificateLoader.LoadCertificate(trustedCA)];
							}
							catch
							{
								// Ignored
							}
						}

						if (!account.Controller.ValidateCertificate(e.ValidationInfo.Host,
							e.ValidationInfo.Certificate,
							chain,
							e.ValidationInfo.SslPolicyErrors,
							CancellationToken, certificates))
						{
							throw new CommandAbortedException(e);
						}
						continue;
					}
					finally
					{
						chain?.Dispose();
					}
				}
				catch (HttpRequestException e) when (e.InnerException is OperationCanceledException)
				{
					throw new CommandAbortedException(e);
				}
				catch (HttpRequestException e) when (e.InnerException is IOException && ++tries <= 5)
				{
					// The increment sits in the filter, so starting from zero five I/O failures
					// are retried at once with no delay, and the sixth falls through to
					// ConnectionException.
					continue;
				}
				catch (HttpRequestException e)
				{
					throw new ConnectionException(account, e.Message, e);
				}
				catch (HttpResponseException e)
				{
					if (e.Response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
					{
						// If the controller does not reacquire credentials,
						// AuthenticationAbortedException ends the command; otherwise the account
						// refreshes them and the action is retried.
						if (!account.Controller.ReacquireCredentials(account.Credentials,
							string.Empty, CancellationToken,	false))
						{
							throw new AuthenticationAbortedException();
						}
						account.RefreshCredentials();
						tries = 0;
						continue;
					}
					switch (e.Response.StatusCode)
					{
						// Handle throttling
						case System.Net.HttpStatusCode.RequestTimeout:
						case (System.Net.HttpStatusCode)429:
							break;

						default:
							// For example a 404 throws immediately, while a 503 breaks out of the
							// switch and goes on to the backoff below.
							if ((int)e.Response.StatusCode < 500)
							{
								// HTTP error status codes below 500 are client problems that should not
								// be retried
								throw new OperationException(FormatErrorMessage(e), e);	}
							break;
					}

					// For any other bad status code (server, timeout or 'TooManyRequests'), retry
					// with backoff until the limit is reached

					tries++;
					// The wait is 500 × tries ms, so retries pause 500, 1000, 1500 and 2000 ms;
					// the fifth counted failure throws instead of waiting.
					if (tries >= 5)
					{
						throw new OperationException(FormatErrorMessage(e), e);
					}

					// backoff
					if (CancellationToken.WaitHandle.WaitOne(500 * tries))
					{
						// WaitOne returns true when the token is cancelled during the pause, which
						// ends the command instead of retrying.
						throw new CommandAbortedException();
					}
					continue;
				}
				catch (OperationCanceledException e)
				{
					throw new CommandAbortedException(e);
				}
				// IMPORTANT: More specific catch blocks must come BEFORE less specific ones!
				// ODataError is a subclass of ApiException, so it must be caught first.
				// Otherwise the ApiException catch block will shadow it and break retry logic.
				catch (ODataError e) when (e.ResponseStatusCode == 401)
				{
					if (!account.Controller.ReacquireCredentials(account.Credentials,
						string.Empty, CancellationToken,	false))
					{
						throw new AuthenticationAbortedException();
					}
					account.RefreshCredentials();
					tries = 0;
					continue;
				}
				catch (ApiException e) when (e.ResponseStatusCode == 401)
				{
					if (!account.Controller.ReacquireCredentials(account.Credentials,
						string.Empty, CancellationToken,	false))
					{
						throw new AuthenticationAbortedException();
					}
					account.RefreshCredentials();
					tries = 0;
					continue;
				}
				catch (ODataError e)
				{
					System.Diagnostics.Trace.WriteLine($"MSGraph request failed after HTTP backoff handling: status={e.ResponseStatusCode}; code={e.Error?.Code}; message={e.Error?.Message}");
					throw new OperationException(FormatErrorMessage(e), e);
				}
				catch (Microsoft.Graph.ServiceException e) when (e.ResponseStatusCode == 401)
				{
					if (!account.Controller.ReacquireCredentials(account.Credentials,
						string.Empty, CancellationToken,	false))
					{
						throw new AuthenticationAbortedException();
					}
					account.RefreshCredentials();
					tries = 0;
					continue;
				}
				catch (Exception e) when (e is not CommandAbortedException and not AbortedException)
				{
					// Abort exceptions thrown by the action itself pass through unchanged;
					// exceptions thrown from the handlers above never reach this clause, since
					// sibling catch blocks don't catch each other.
					throw new OperationException(FormatErrorMessage(e), e);
				}
				break;
			}
		}

		private string FormatErrorMessage(Exception e)
		{
			if (!string.IsNullOrEmpty(errorString))
			{
				// The exception message fills {0} and errorParams fill {1} onward; e.g. the format
				// "Cannot open {1}: {0}" with the single parameter "Inbox" gives "Cannot open
				// Inbox: " followed by the message.
				return string.Format(errorString, [e.Message, ..errorParams]);
			}
			else
			{
				return e.Message;
			}
		}
	}
}
