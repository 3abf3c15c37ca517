/*
 * Runs a synchronization step as a command, retrying some web failures and turning the remaining
 * exceptions into the command framework's exception types. While the step runs, its cancellation
 * token is exposed to the same thread through currentCancellationToken and reset to None
 * afterwards. OabContactSynchronizer and OabFolderSynchronizer create it through
 * CreateRequestCommand. They pass an error format whose {0} receives the exception message and
 * whose later placeholders receive errorParams.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.OfflineAddressBook
{
	internal class OabGenericCommand : Command
	{
		private readonly OabAccount account;
		private readonly Action<WorkerStatus, CancellationToken> action;
		private readonly string errorString;
		private readonly object[] errorParams;

		/// <summary>
		/// ThreadStatic, so each worker thread sees only the token of the command it is executing.
		/// </summary>
		[ThreadStatic]
		internal static CancellationToken currentCancellationToken;

		public OabGenericCommand(OabAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams) :
			base(cancellationToken)
		{
			this.account = account;
			this.action = action;
			errorString = errorFormat;
			this.errorParams = errorParams;
		}

		public override void Execute(WorkerStatus status)
		{
			// Shared by the closed-connection retry and the 503 retry, so a closed connection also
			// uses up one of the 503 attempts.
			int attemptCount = 0;
			try
			{
				currentCancellationToken = CancellationToken;
				while (true)
				{
					try
					{
						action(status, CancellationToken);
						return;
					}
					catch (WebException ex)
					{
						// A closed connection is retried once; because of the short-circuit, the
						// counter is only incremented for that status.
						if (ex.Status == WebExceptionStatus.ConnectionClosed && ++attemptCount <= 1)
						{
							continue;
						}
						if (ex.Status == WebExceptionStatus.TrustFailure)
						{
							throw new AbortedException(ex.Message);
						}
						else if (ex.Status == WebExceptionStatus.RequestCanceled)
						{
							throw new CommandAbortedException();
						}
						else if (ex.Status != WebExceptionStatus.ProtocolError)
						{
							throw new ConnectionException(account, ex.Message, ex);
						}
						var response = ex.Response as HttpWebResponse;
						if (response != null)
						{
							if (response.StatusCode == HttpStatusCode.Unauthorized)
							{
								// A 401 is retried with no limit for as long as new credentials
								// are supplied, and a refusal ends the command.
								if (!account.Controller.ReacquireCredentials(account.Credentials, null, CancellationToken))
								{
									throw new AbortedException("Authentication aborted");
								}
								continue;
							}
							else if ((int)response.StatusCode == 503 && ++attemptCount < 3)
							{
								// A 503 is retried at most twice, after waiting 1 s and then 2 s,
								// each plus up to 1 s of random delay. If cancellation fires
								// during the wait, the error falls through to be logged and
								// reported.
								if (!CancellationToken.WaitHandle.WaitOne((1 << (attemptCount - 1)) * 1000 + new Random().Next(1000)))
								{
									continue;
								}
							}
						}
						// Logs the message and the response body; any failure while logging is
						// ignored so the original error is still raised.
						if (account.LoggingStream != null)
						{
							account.LoggingStream.WriteLine("Web exception: " + ex.Message);
							try
							{
								account.LoggingStream.Flush();
								RenriVel.Streams.StreamHelper.CopyStream(ex.Response.GetResponseStream(), account.LoggingStream.BaseStream);
								account.LoggingStream.WriteLine();
							}
							catch (Exception) { }
						}
						// While FirstUse is still set, before any folder list has completed, a
						// server error takes the account offline and cancels instead of reporting
						// an error.
						if (account.OabConfiguration.FirstUse)
						{
							account.GoOffline(OfflineReason.BrokenConnection);
							throw new System.OperationCanceledException();
						}
						// The exception message becomes {0} and errorParams follow. With the
						// format Cannot load {1}: {0} and one parameter, the message lands after
						// the parameter.
						throw new OperationException(
							string.Format(errorString, (new object[] { ex.Message }).Concat(errorParams).ToArray()),
							ex);
					}
					catch (System.Xml.XmlException ex)
					{
						if (account.LoggingStream != null)
						{
							account.LoggingStream.WriteLine("XML exception: " + ex.Message);
						}
						throw new OperationException(
							string.Format(errorString, (new object[] { ex.Message }).Concat(errorParams).ToArray()),
							ex);
					}
					catch (System.IO.InvalidDataException ex)
					{
						// Malformed data, I/O, argument, index and invalid-operation errors, such
						// as a corrupt LZX block, are reported as connection problems for the
						// account.
						throw new ConnectionException(account, ex.Message, ex);
					}
					catch (System.InvalidOperationException ex)
					{
						throw new ConnectionException(account, ex.Message, ex);
					}
					catch (System.IO.IOException ex)
					{
						throw new ConnectionException(account, ex.Message, ex);
					}
					catch (System.ArgumentException ex)
					{
						throw new ConnectionException(account, ex.Message, ex);
					}
					catch (System.IndexOutOfRangeException ex)
					{
						throw new ConnectionException(account, ex.Message, ex);
					}
					catch (System.FormatException)
					{
						// A FormatException, for example from int.Parse on an oab.xml attribute,
						// ends the command as aborted.
						throw new CommandAbortedException();
					}
				}
			}
			finally
			{
				currentCancellationToken = System.Threading.CancellationToken.None;
			}
		}
	}
}
