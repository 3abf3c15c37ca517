/*
 * Runs one worker action against an ActiveSync account inside a loop that recovers from common
 * server replies. An empty password triggers a credential prompt first, and a flagged provisioning
 * step runs before the action. The loop goes round again after a 401 with new credentials, a 503
 * up to two times with back-off, one 449 that turns on provisioning, and a 451 that names a new
 * server host. Every other failure leaves the loop as an aborted, connection or operation
 * exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Utils;
using MailExceptions;

namespace RenriVel.Protocols.AirSync
{
    internal class AirSyncGenericCommand : Command, IInterruptibleCommand
    {
        private readonly AirSyncAccount account;
        private readonly Action<WorkerStatus, CancellationToken> action;
        private readonly string errorString;
        private readonly object[] errorParams;
        private readonly CancellationToken cancellationToken;

        /// <summary>
        /// errorFormat is filled later with the exception message as {0} and the values in
        /// errorParams as {1} onward.
        /// </summary>
        public AirSyncGenericCommand(AirSyncAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams) : base(cancellationToken)
        {
            this.account = account;
            this.action = action;
            this.errorString = errorFormat;
            this.errorParams = errorParams;
            this.cancellationToken = cancellationToken;
        }

        public override void Execute(WorkerStatus status)
        {
            // retries counts 503 replies across passes. provisionRequired stays set for every
            // later pass once a 449 has been seen.
            int retries = 0;
            bool provisionRequired = false;
            while (true)
            {
                try
                {
                    if (String.IsNullOrEmpty(account.Credentials.Password) && !status.ReacquireCredentials(account.Credentials, account.ProtocolName, null))
                    {
                        throw new AbortedException("Authentication aborted");
                    }
                    if (provisionRequired)
                    {
                        account.Provision(status, CancellationToken);
                    }
                    action(status, CancellationToken);
                }
                catch (WebException e)
                {
                    if (e.Status == WebExceptionStatus.TrustFailure)
                    {
                        throw new AbortedException(e.Message);
                    }
                    if (e.Status == WebExceptionStatus.RequestCanceled)
                    {
                        throw new CommandAbortedException();
                    }
                    if (e.Status != WebExceptionStatus.ProtocolError)
                    {
                        throw new ConnectionException(account, e.Message, e);
                    }
                    var response = e.Response as HttpWebResponse;
                    if (response != null)
                    {
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            if (!status.ReacquireCredentials(account.Credentials, account.ProtocolName, null))
                            {
                                throw new AbortedException("Authentication aborted");
                            }
                            continue;
                        }
                        // The first 503 waits 1000 ms plus up to 999 ms of jitter, and the second
                        // waits 2000 ms plus jitter. The third 503 fails the condition and ends in
                        // an OperationException. If cancellation fires during the wait, WaitOne
                        // returns true and the same exception is thrown.
                        if (response.StatusCode == HttpStatusCode.ServiceUnavailable && ++retries < 3)
                        {
                            if (!CancellationToken.WaitHandle.WaitOne(((1 << (retries - 1)) * 1000) + new Random().Next(1000), false))
                            {
                                continue;
                            }
                        }
                        else if ((int)response.StatusCode == 449 && !provisionRequired)
                        {
                            provisionRequired = true;
                            continue;
                        }
                        else if ((int)response.StatusCode == 451 && response.Headers["X-MS-Location"] != null)
                        {
                            // Only the host of the redirect URI is kept. A header that cannot be
                            // parsed falls through to the error below.
                            try
                            {
                                account.server = new Uri(response.Headers["X-MS-Location"]).Host;
                                continue;
                            }
                            catch (FormatException)
                            {
                            }
                        }
                    }
                    // The writer is flushed before raw response bytes go to its base stream, so
                    // text and body stay in order. Errors while logging are swallowed so the
                    // original failure is still the one thrown.
                    if (account.LoggingStream != null)
                    {
                        account.LoggingStream.WriteLine("Web exception: " + e.Message);
                        try
                        {
                            account.LoggingStream.Flush();
                            RenriVel.Utils.Utils.CopyStream(e.Response.GetResponseStream(), account.LoggingStream.BaseStream);
                            account.LoggingStream.WriteLine();
                        }
                        catch (Exception)
                        {
                        }

                    }
                    throw new OperationException(String.Format(errorString, Enumerable.ToArray(Enumerable.Concat(new object[] { e.Message }, errorParams))), e);
                }
                catch (FormatException e)
                {
                    if (account.LoggingStream != null)
                    {
                        account.LoggingStream.WriteLine("FormatException " + e.Message);
                    }
                    throw new OperationException(String.Format(errorString, Enumerable.ToArray(Enumerable.Concat(new object[] { e.Message }, errorParams))), e);
                }
                catch (System.Xml.XmlException e)
                {
                    if (account.LoggingStream != null)
                    {
                        account.LoggingStream.WriteLine("XML exception: " + e.Message);
                    }
                    throw new OperationException(String.Format(errorString, Enumerable.ToArray(Enumerable.Concat(new object[] { e.Message }, errorParams))), e);
                }
                catch (InvalidDataException e)
                {
                    throw new ConnectionException(account, e.Message, e);
                }
                catch (InvalidOperationException e)
                {
                    throw new ConnectionException(account, e.Message, e);
                }
                catch (IOException e)
                {
                    throw new ConnectionException(account, e.Message, e);
                }
                catch (ArgumentException e)
                {
                    throw new ConnectionException(account, e.Message, e);
                }
                // Reached only when the action finished without throwing.
                break;
            }
        }

        /// <summary>
        /// Returns a new command with the same account, action, token and error details, so the
        /// action can run again from the start.
        /// </summary>
        public Command GetContinuation()
        {
            return new AirSyncGenericCommand(account, action, cancellationToken, errorString, errorParams);
        }
    }
}
