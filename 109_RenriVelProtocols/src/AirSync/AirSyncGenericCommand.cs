/*
 * Runs one AirSync action and repeats it for the cases the server marks as recoverable: renewed
 * credentials after a 401, provisioning after a 449, a new server host after a 451, and back-off
 * after a 503. Every other failure is turned into the application's connection, operation or abort
 * exceptions. The loop ends when the action returns without throwing. GetContinuation gives a new
 * command that runs the same action with the same token and error text.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Streams;

namespace RenriVel.Protocols.AirSync
{
	internal class AirSyncGenericCommand : Command, IInterruptibleCommand
	{
		private readonly AirSyncAccount account;

		private readonly Action<WorkerStatus, System.Threading.CancellationToken> action;

		private readonly string errorString;
		private readonly object[] errorParams;
		private readonly System.Threading.CancellationToken cancellationToken;

		public AirSyncGenericCommand(AirSyncAccount account, Action<WorkerStatus, System.Threading.CancellationToken> action, System.Threading.CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
			: base(cancellationToken)
		{
			this.account = account;
			this.action = action;
			errorString = errorFormat;
			this.errorParams = errorParams;
			this.cancellationToken = cancellationToken;
		}

		public override void Execute(WorkerStatus status)
		{
			// Counts 503 replies across loop turns, so the back-off grows with each one.
			int repeatAttempts = 0;
			// Once set, every later attempt provisions before running the action, and further 449
			// replies fall through to the error path.
			bool deviceNotProvisioned = false;

			while (true)
			{
				try
				{
					if (deviceNotProvisioned)
						account.Provision(status, CancellationToken);

					action(status, CancellationToken);
				}
				catch (WebException ex)
				{
					// Transport failures other than protocol errors are mapped straight to abort
					// or connection exceptions without a retry.
					if (ex.Status == WebExceptionStatus.RequestCanceled)
						throw new AbortedException(ex.Message);

					if (ex.Status == WebExceptionStatus.ConnectionClosed)
						throw new CommandAbortedException();

					if (ex.Status != WebExceptionStatus.ProtocolError)
						throw new ConnectionException(account, ex.Message, ex);

					var response = ex.Response as HttpWebResponse;
					if (response != null)
					{
						if ((int)response.StatusCode == 401)
						{
							if (account.Controller.ReacquireCredentials(account.Credentials, null, CancellationToken))
								continue;

							throw new AbortedException("Authentication aborted");
						}

						if ((int)response.StatusCode == 503)
						{ // Service unavailable, wait up to 15 seconds before trying again
							if (++repeatAttempts < 5)
							{
								// Back-off is 2^(n-1) seconds plus up to one random second: waits
								// of about 1, 2, 4 and 8 seconds for attempts 1 to 4. If
								// cancellation is signalled during a wait, the account goes
								// offline and the command aborts. On the fifth 503 the reply falls
								// through to the general error path.
								if (!CancellationToken.WaitHandle.WaitOne((int)(Math.Pow(2, repeatAttempts - 1) * 1000 + new Random().Next(1000)), false))
									continue;

								if (account.LoggingStream != null)
									account.LoggingStream.WriteLine("Service unavailable: " + ex.Message);

								account.GoOffline(OfflineReason.BrokenConnection); // Service is not available at the moment
								throw new AbortedException("Service unavailable");
							}
						}

						if ((int)response.StatusCode == 449 && !deviceNotProvisioned)
						{ // Provisional command must be executed
							deviceNotProvisioned = true;
							continue;
						}

						// Only the host of the X-MS-Location URI is kept; a value that fails to
						// parse falls through to the error path.
						if ((int)response.StatusCode == 451 && response.Headers["X-MS-Location"] != null) // Redirect
							try
							{
								account.server = new Uri(response.Headers["X-MS-Location"]).Host;
								continue;
							}
							catch (FormatException)
							{
							}
					}

					if (account.LoggingStream != null)
					{
						account.LoggingStream.WriteLine("Web exception: " + ex.Message);
						try
						{
							account.LoggingStream.Flush();
							// The response body is copied into the log after flushing, so it
							// follows the message text; any failure while copying is swallowed.
							StreamHelper.CopyStream(ex.Response.GetResponseStream(), account.LoggingStream.BaseStream);
							account.LoggingStream.WriteLine();
						}
						catch (Exception)
						{
						}
					}

					// The exception message is passed first, as format item {0}, ahead of the
					// caller's own parameters.
					throw new OperationException(String.Format(errorString, new object[] { ex.Message }.Concat(errorParams).ToArray()), ex);
				}
				catch (Protocol.ActiveSyncRequestException ex) when (ex.StatusCode == HttpStatusCode.Unauthorized)
				{
					// The account's HTTP client answers a refused login so: asked again as for a 401 above, and the
					// client made anew, as it holds the credentials it was made with.
					if (account.Controller.ReacquireCredentials(account.Credentials, null, CancellationToken))
					{
						account.CreateHttpClient();
						continue;
					}

					throw new AbortedException("Authentication aborted");
				}
				catch (FormatException ex)
				{
					if (account.LoggingStream != null)
						account.LoggingStream.WriteLine("FormatException " + ex.Message);

					throw new OperationException(String.Format(errorString, new object[] { ex.Message }.Concat(errorParams).ToArray()), ex);
				}
				catch (XmlException ex)
				{
					if (account.LoggingStream != null)
						account.LoggingStream.WriteLine("XML exception: " + ex.Message);

					throw new OperationException(String.Format(errorString, new object[] { ex.Message }.Concat(errorParams).ToArray()), ex);
				}
				catch (InvalidDataException ex)
				{
					throw new ConnectionException(account, ex.Message, ex);
				}
				catch (InvalidOperationException ex)
				{
					throw new ConnectionException(account, ex.Message, ex);
				}
				catch (IOException ex)
				{
					throw new ConnectionException(account, ex.Message, ex);
				}
				catch (ArgumentException ex)
				{
					throw new ConnectionException(account, ex.Message, ex);
				}

				// Reached only when the action finished without throwing.
				break;
			}
		}

		public Command GetContinuation()
		{
			return new AirSyncGenericCommand(account, action, cancellationToken, errorString, errorParams);
		}
	}
}
