/*
 * Runs an Exchange Web Services action inside a retry loop and converts EWS, web, XML and IO
 * failures into the program's mail exceptions. Execute publishes the command's token in a
 * thread-static field while it runs, fills in a missing password, and calls the action.
 * Server-busy replies, one name-resolution failure, 401 replies and up to two 503 replies loop
 * back and retry. Other failures become OperationException, ConnectionException or an aborted
 * exception. The interruptible subclass builds a continuation from the same stored fields.
 */
using System;
using System.Threading;
using System.Net;
using System.Xml;
using System.IO;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.ExceptionUtils;
using RenriVel.Utils;
using Microsoft.Exchange.WebServices.Data;

namespace RenriVel.Protocols.Exchange
{
	class ExchangeGenericCommand : Command
	{
		protected readonly ExchangeAccount account;
		protected readonly Action<WorkerStatus, CancellationToken> action;
		protected readonly string errorString;
		protected readonly object[] errorParams;
		protected readonly CancellationToken cancellationToken;

		/// <summary>
		/// Per-thread copy of the running command's token, so code inside the action on the same
		/// thread can read it; the finally block resets it to None so a later command on this
		/// thread never sees a stale token.
		/// </summary>
		[ThreadStatic]
		protected internal static CancellationToken currentCancellationToken;

		public ExchangeGenericCommand(ExchangeAccount account, Action<WorkerStatus, CancellationToken> action,
			CancellationToken cancellationToken, string errorFormat, params object[] errorParams) 
			: base(cancellationToken)
		{
			this.account = account;
			this.action = action;
			this.errorString = errorFormat;
			this.errorParams = errorParams;
			this.cancellationToken = cancellationToken;
		}

		public override void Execute(WorkerStatus status)
		{
			// Shared by the name-resolution retry and the 503 retries: after one DNS retry the
			// count is 1, so the first 503 makes it 2 (retried) and the second makes it 3 (not
			// retried).
			var connectionRetryCount = 0;
			try
			{
				currentCancellationToken = CancellationToken;
				while (true)
				{
					try
					{
						try
						{
							// An empty password makes the user re-enter credentials before the
							// first call; the existing service object, if any, then gets the new
							// values.
							if (string.IsNullOrEmpty(account.Credentials.Password))
							{
								if (!status.ReacquireCredentials(account.Credentials, account.ProtocolName))
								{
									throw new MailExceptions.AbortedException("Authentication aborted");
								}
								if (account.exchangeService != null)
									account.exchangeService.Credentials = new NetworkCredential(
										account.Credentials.UserName, account.Credentials.Password);
							}

							action(status, CancellationToken);
							return;
						}
						catch (ServerBusyException exx)
						{
							// Sleep for the suggested amount of time and retry.
							CancellationToken.WaitHandle.WaitOne(exx.BackOffMilliseconds);
							continue;
						}
						catch (ServiceResponseException ex)
						{
							// The exception message becomes format argument {0}, and errorParams
							// fill {1} onward.
							throw new MailExceptions.OperationException(string.Format(errorString,
								new[] { ex.Message }.Concat(errorParams).ToArray()), ex);
						}
						catch (ServiceXmlDeserializationException ex)
						{
							if (account.LoggingStream != null)
							{
								account.LoggingStream.WriteLine(
									"XML exception: " + ex.Message);
							}
							throw new MailExceptions.OperationException(string.Format(errorString,
								new[] { ex.Message }.Concat(errorParams).ToArray()), ex);
						}
						catch (ServiceRequestException ex)
						{
							// Rethrows the transport-level cause so the outer handlers below
							// classify it as WebException, IOException and so on.
							throw ex.InnerException;
						}
						catch (ServiceLocalException ex)
						{
							throw new MailExceptions.OperationException(string.Format(errorString,
								new[] { ex.Message }.Concat(errorParams).ToArray()), ex);
						}
					}
					catch (WebException ex)
					{
						if (ex.Status == WebExceptionStatus.NameResolutionFailure)
						{
							// Only the first name-resolution failure is retried; a second one
							// falls through and becomes a ConnectionException, since its status is
							// not ProtocolError.
							if (++connectionRetryCount <= 1)
							{
								// try again, perhaps the host was resolved before the network connection was made
								continue;
							}
						}

						if (ex.Status == WebExceptionStatus.ProxyNameResolutionFailure)
							throw new MailExceptions.AbortedException(ex.Message);

						if (ex.Status == WebExceptionStatus.RequestCanceled)
						{
							throw new CommandAbortedException();
						}

						if (ex.Status != WebExceptionStatus.ProtocolError)
							throw new MailExceptions.ConnectionException(account,
								ex.Message, ex);

						// Only protocol errors reach here, and their response may carry an HTTP
						// status code.
						var response = ex.Response as HttpWebResponse;
						if (response != null)
						{
							if (response.StatusCode == HttpStatusCode.Unauthorized)
							{
								if (!status.ReacquireCredentials(account.Credentials, account.ProtocolName))
								{
									throw new MailExceptions.AbortedException("Authentication aborted");
								}
								// A 401 does not touch the retry count, so it retries for as long
								// as ReacquireCredentials returns true.
								continue;
							}
							if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
							{
								// The delay is 2^(count-1) seconds plus 0–999 ms of jitter:
								// 1000–1999 ms on the first 503 and 2000–2999 ms on the second. If
								// the token is cancelled during the wait, WaitOne returns true and
								// the error is reported instead of retried.
								if (++connectionRetryCount < 3)
								{
									// wait a bit
									if (!CancellationToken.WaitHandle.WaitOne(
										(1 << (connectionRetryCount - 1)) * 1000 + new Random().Next(1000)))
									{
										// then continue
										continue;
									}
								}
							}
						}

						if (account.LoggingStream != null)
						{
							account.LoggingStream.WriteLine(
								"Web exception: " + ex.Message);
							// Best-effort dump of the error body: the writer is flushed first so
							// its text precedes the raw bytes in BaseStream, and any failure here
							// is ignored.
							try
							{
								account.LoggingStream.Flush();
								Utils.Utils.CopyStream(ex.Response.GetResponseStream(), account.LoggingStream.BaseStream);
								account.LoggingStream.WriteLine();
							}
							catch (Exception)
							{
							}
						}

						throw new MailExceptions.OperationException(string.Format(errorString, 
							new[] { ex.Message }.Concat(errorParams).ToArray()), ex);
					}
					catch (XmlException ex)
					{
						if (account.LoggingStream != null)
						{
							account.LoggingStream.WriteLine("XML exception: " + ex.Message);
						}
						throw new MailExceptions.OperationException(string.Format(errorString,
							new[] { ex.Message }.Concat(errorParams).ToArray()), ex);
					}
					catch (InvalidDataException ex)
					{
						throw new MailExceptions.ConnectionException(account,
							ex.Message, ex);
					}
					catch (System.InvalidOperationException ex)
					{
						throw new MailExceptions.ConnectionException(account,
							ex.Message, ex);
					}
					catch (IOException ex)
					{
						// NotDownloadedException is an IOException subtype that is treated as an
						// abort rather than a connection failure.
						if (ex is MailExceptions.NotDownloadedException)
							throw new CommandAbortedException(ex);

						throw new MailExceptions.ConnectionException(account,
							ex.Message, ex);
					}
					catch (ArgumentException ex)
					{
						throw new MailExceptions.ConnectionException(account,
							ex.Message, ex);
					}
				}
			}
			finally
			{
				currentCancellationToken = CancellationToken.None;
			}
		}
	}

	class ExchangeGenericInterruptibleCommand : ExchangeGenericCommand, IInterruptibleCommand
	{
		public ExchangeGenericInterruptibleCommand(ExchangeAccount account, Action<WorkerStatus, CancellationToken> action,
			CancellationToken cancellationToken, string errorFormat, params object[] errorParams) 
			: base(account, action, cancellationToken, errorFormat, errorParams)
		{
		}

		/// <summary>
		/// The continuation reuses the stored token and error details, so it behaves like a fresh
		/// run of the same action.
		/// </summary>
		public Command GetContinuation()
		{
			return new ExchangeGenericInterruptibleCommand(account, action, cancellationToken, errorString, errorParams);
		}
	}
}
