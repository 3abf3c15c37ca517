/*
 * Runs an Exchange request action inside a retry loop and turns the exceptions thrown by EWS and
 * the network layer into the application's own connection, operation, authentication and abort
 * exceptions. Server back-off, a closed connection, 503 responses, accepted certificates and
 * re-acquired credentials each loop back to call the action again. A single retryCount is shared
 * by the counted paths, so retries of one kind use up the budget of another. While the action
 * runs, the command's cancellation token is published through an async-local field so that code
 * called from the action can read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Utils.Text;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Xml;

namespace RenriVel.Protocols.Exchange
{
    internal class ExchangeGenericCommand : Command
    {
        protected readonly ExchangeAccount account;
        protected readonly Action<WorkerStatus, CancellationToken> action;
        protected readonly CancellationToken cancellationToken;
        protected readonly object[] errorParams;
        protected readonly string errorString;
        /// <summary>
        /// Holds the running command's token for the current async flow. It is set when Execute
        /// starts and reset to None in the finally block, so it reads None outside an executing
        /// command.
        /// </summary>
        protected internal static AsyncLocal<CancellationToken> currentCancellationToken = new AsyncLocal<CancellationToken>();

        public ExchangeGenericCommand(ExchangeAccount account, Action<WorkerStatus, CancellationToken> action,
            CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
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
            int retryCount = 0;
            try
            {
                currentCancellationToken.Value = CancellationToken;
                while (true)
                {
                    try
                    {
                        try
                        {
                            // Returning after the action succeeds is the only normal exit from the
                            // loop; every other way out is a thrown exception.
                            action(status, CancellationToken);

                            return;
                        }
                        catch (ServerBusyException e)
                        {
                            // Waits the back-off period the server asked for, stopping early if
                            // the token is cancelled, and retries while fewer than five retries
                            // have been counted.
                            if (!CancellationToken.WaitHandle.WaitOne(e.BackOffMilliseconds) && ++retryCount < 5)
                                continue;
                        }
                        catch (ServiceResponseException e)
                        {
                            // This particular service message is treated as an abort instead of an
                            // operation error.
                            if (e.Message == "ConvertId operation is not supported")
                                throw new CommandAbortedException(e);
                            // The message is built with the exception text as argument {0} and
                            // errorParams after it. With the "{0}" format used by the free/busy
                            // resolver, it is just the exception text.
                            throw new OperationException(account, string.Format(errorString, new object[] {e.Message}.Concat(errorParams).ToArray()), e);
                        }
                        catch (ServiceXmlDeserializationException e)
                        {
                            if (account.LoggingWriter != null)
                                account.LoggingWriter.WriteLine("XML exception: " + e.Message);
                            throw new OperationException(account, string.Format(errorString, new object[] {e.Message}.Concat(errorParams).ToArray()), e);
                        }
                        catch (ServiceRequestException e) when (e.InnerException != null)
                        {
                            // Rethrowing the inner exception with its original stack lets the
                            // outer catch clauses, such as the WebException handlers, classify the
                            // real cause.
                            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        }
                        catch (ServiceLocalException e)
                        {
                            throw new OperationException(account, string.Format(errorString, new object[] {e.Message}.Concat(errorParams).ToArray()), e);
                        }
                    }
                    catch (WebException ex) when (ex.InnerException is UntrustedCertificateException ex2)
                    {
                        // The certificate and its built chain go to the controller, with a CA
                        // certificate from this account's configuration, or else from its binding
                        // account's, offered as an extra trust anchor. If the controller accepts,
                        // the request is sent again; otherwise the command aborts.
                        using (var chain = ex2.ValidationInfo.BuildChain())
                        {
                            List<X509Certificate> customTrustAnchors = null;
                            byte[] customCa = account.ExchangeConfiguration.TrustedCACertificate
                                             ?? (account.BindingAccount as ExchangeAccount)?.ExchangeConfiguration.TrustedCACertificate;

                            if (customCa != null)
                            {
                                // A CA that cannot be loaded is ignored, which leaves the anchors
                                // null instead of failing the request.
                                try { customTrustAnchors = [X509CertificateLoader.LoadCertificate(customCa)]; } catch { }
                            }

                            if (account.Controller.ValidateCertificate(ex2.ValidationInfo.Host, ex2.ValidationInfo.Certificate!,
                                    chain, ex2.ValidationInfo.SslPolicyErrors, CancellationToken, customTrustAnchors))
                                continue;
                        }
                        throw new CommandAbortedException(ex2);
                    }
                    catch (WebException e)
                    {
                        // A closed connection is retried once, and only if no retry of any kind
                        // has happened yet, since the counter is shared.
                        if (e.Status == WebExceptionStatus.ConnectionClosed && ++retryCount <= 1)
                            continue;
                        if (e.Status == WebExceptionStatus.RequestCanceled)
                            throw new CommandAbortedException();
                        // Apart from cancellation, only protocol errors carry an HTTP status worth
                        // inspecting; other failures become connection errors.
                        if (e.Status != WebExceptionStatus.ProtocolError)
                            throw new ConnectionException(account, e.Message, e);

                        HttpStatusCode? statusCode = null;
                        // EWS wraps its own response type, so the status is read from whichever
                        // response object the exception carries.
                        if (e is EwsHttpWebException ewsException)
                            statusCode = ewsException.Response.StatusCode;
                        else if (e.Response is HttpWebResponse httpWebResponse)
                            statusCode = httpWebResponse.StatusCode;

                        if (statusCode.HasValue)
                        {
                            if (statusCode.Value == HttpStatusCode.Unauthorized)
                            {
                                // On 401, credentials are re-acquired and applied to the account
                                // before retrying, and this path does not consume retryCount. A
                                // refusal aborts the command if it was cancelled and otherwise
                                // raises an authentication error.
                                if (!account.Controller.ReacquireCredentials(account.Credentials, string.Empty, CancellationToken,
                                        false))
                                {
                                    if (CancellationToken.IsCancellationRequested)
                                        throw new CommandAbortedException();
                                    throw new AuthenticationAbortedException(e);
                                }
                                account.UpdateCredentials();
                                continue;
                            }
                            if (statusCode.Value == HttpStatusCode.ServiceUnavailable)
                            {
                                if (++retryCount < 3)
                                {
                                    // Exponential back-off with jitter: the first retry waits 1000
                                    // to 1999 ms and the second 2000 to 2999 ms. Once retryCount
                                    // reaches 3, the response falls through to logging and an
                                    // operation error.
                                    int retryInterval = (1 << (retryCount - 1)) * 1000 + new Random().Next(1000);

                                    // A cancelled token ends the wait early and also skips the
                                    // retry.
                                    if (!CancellationToken.WaitHandle.WaitOne(retryInterval))
                                        continue;
                                }
                            }
                        }

                        // Logging the response body is best effort. Any failure while reading or
                        // writing it is swallowed so that the operation error below is still
                        // thrown.
                        if (account.LoggingWriter != null)
                        {
                            account.LoggingWriter.WriteLine("Web exception: " + e.Message);
                            try
                            {
                                account.LoggingWriter.Flush();
                                if (e.Response != null)
                                    account.LoggingWriter.WriteReaderContent(
                                        new StreamReader(e.Response.GetResponseStream()));
                                account.LoggingWriter.WriteLine();
                            }
                            catch (Exception)
                            {
                            }
                        }

                        throw new OperationException(account, string.Format(errorString, new object[] {e.Message}.Concat(errorParams).ToArray()), e);
                    }
                    catch (TaskCanceledException e)
                    {
                        // Task cancellation is reported as an abort rather than a failure.
                        throw new CommandAbortedException(e);
                    }
                    catch (XmlException e)
                    {
                        if (account.LoggingWriter != null)
                            account.LoggingWriter.WriteLine("XML exception: " + e.Message);
                        throw new OperationException(account, string.Format(errorString, new object[] {e.Message}.Concat(errorParams).ToArray()), e);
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
                        // A NotDownloadedException is an IOException reported as an abort; other
                        // I/O errors count as connection failures.
                        if (e is NotDownloadedException)
                            throw new CommandAbortedException(e);
                        throw new ConnectionException(account, e.Message, e);
                    }
                    catch (ArgumentException e)
                    {
                        throw new ConnectionException(account, e.Message, e);
                    }
                }
            }
            finally
            {
                currentCancellationToken.Value = CancellationToken.None;
            }
        }
    }
}
