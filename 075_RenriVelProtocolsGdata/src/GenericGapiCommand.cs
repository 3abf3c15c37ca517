using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Google.Apis.Kiota.Models;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Protocols.CloudStorage;
using Microsoft.Kiota.Abstractions;

namespace RenriVel.Protocols.Gdata
{
    /// <summary>
    /// A Google API command instance.
    /// </summary>
    internal class GenericGapiCommand : Command
    {
        private readonly GdataAccount account;
        private readonly Action<WorkerStatus, CancellationToken> action;
        private readonly string errorString;
        private readonly object[] errorParams;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericGapiCommand"/> class.
        /// </summary>
        /// <param name="account">The account instance.</param>
        /// <param name="action">The method to be executed.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="errorString">The error message string.</param>
        /// <param name="errorParams">The error message string parameters.</param>
        public GenericGapiCommand(GdataAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorString, params object[] errorParams)
            : base(cancellationToken)
        {
            this.account = account;
            this.action = action;
            this.errorString = errorString;
            // Kept for building the error message; params makes this an empty array when no
            // arguments are given.
            this.errorParams = errorParams;
        }
        #region Private Static Methods

        /// <summary>
        /// Determines whether the specified exception should be retried.
        /// </summary>
        /// <param name="e">The exception.</param>
        /// <returns><c>true</c> if the request should be retried; otherwise <c>false</c>.</returns>
        private static bool ShouldRetry(GoogleApiException e)
        {            
            // HTTP 503 (service unavailable) is retried without looking at the error body, so it
            // is checked before the body is read.
            if (e.ResponseStatusCode == 503)
            {
                return true;
            }
            RequestError? error = e.Error;
            // Only a response carrying exactly one error entry is examined; a missing body, a null
            // list, an empty list or several entries all fall through to false.
            if (error is not null && error.Errors is not null && error.Errors.Count == 1)
            {
                // quotaExceeded counts only in the usageLimits domain, while serviceLimit and
                // backendError count in any domain.
                if (error.Errors[0].Reason == "serviceLimit" || ((error.Errors[0].Domain == "usageLimits" && error.Errors[0].Reason == "quotaExceeded") || error.Errors[0].Reason == "backendError"))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the action; a 401 asks for credentials again and repeats it, a retryable error is
        /// repeated at most twice with a growing wait, anything else becomes an OperationException.
        /// </summary>
        public override void Execute(WorkerStatus status)
        {
            int tryCounter = 0;

            while (true)
            {
                try
                {
                    action(status, CancellationToken);
                }
                catch (HttpRequestException e)
                {
                    throw new ConnectionException(account, e.Message, e);
                }
                catch (global::Google.GoogleApiRequestException e) when (e.HttpStatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // The classic Google client (calendars and task lists) refuses a request without a sign-in so.
                    if (!account.Controller.ReacquireCredentials(account.Credentials, e.Message, CancellationToken))
                    {
                        throw new AbortedException("Authentication aborted");
                    }
                    continue;
                }
                catch (GoogleApiException e)
                {
                    if (e.ResponseStatusCode == 401)
                    {
                        if (!account.Controller.ReacquireCredentials(account.Credentials, e.Message, CancellationToken))
                        {
                            throw new AbortedException("Authentication aborted");
                        }
                        continue;
                    }

                    if (ShouldRetry(e) && ++tryCounter < 3)
                    {
                        if (!CancellationToken.WaitHandle.WaitOne((1 << (tryCounter - 1)) * 1000 + new Random().Next(1000)))
                        {
                            continue;
                        }
                    }

                    throw new OperationException(string.Format(errorString, new object[] { e.Message }.Concat(errorParams).ToArray()), e);
                }
                catch (Exception e) when (e is not CommandAbortedException and not AbortedException)
                {
                    throw new OperationException(string.Format(errorString, new object[] { e.Message }.Concat(errorParams).ToArray()), e);
                }
                break;
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Always true, so this command may be stopped partway through its action.
        /// </summary>
        protected override bool CanInterrupt()
        {
            return true;
        }
        #endregion
    }
}
