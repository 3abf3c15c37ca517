using System;
using System.Linq;
using System.Net;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.WebCal
{
    /// <summary>
    /// A command wrapping an auxillary action.
    /// </summary>
    /// <threadsafety instance="false"/>
    internal class WebCalGenericCommand : Command
    {
        private readonly WebCalAccount account;
        private readonly Action<WorkerStatus, System.Threading.CancellationToken> action;
		private readonly string errorString;
		private readonly object[] errorParams;

        /// <summary>
        /// Current task cancellation token. Do not use this field if you have reference to <see cref="CancellationToken"/>.
        /// For internal magic purposes only.
        /// </summary>
        [ThreadStatic]
        internal static System.Threading.CancellationToken currentCancellationToken;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebCalGenericCommand"/> class, executing the specified action.
        /// </summary>
        public WebCalGenericCommand(WebCalAccount account, Action<WorkerStatus, System.Threading.CancellationToken> action, System.Threading.CancellationToken cancellationToken,
			string errorFormat, params object[] errorParams)
			: base(cancellationToken)

		{
            this.account = account;
            this.action = action;
			this.errorString = errorFormat;
			this.errorParams = errorParams;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="status">This class indicates the progress of an action to its listeners. Decrease the total amount of work
        /// each time a <em>pieces</em> of work. Update the progress in the most appropriate unit, such as tenths of a percent or
        /// bytes downloaded.</param>
        public override void Execute(WorkerStatus status)
        {
            // Counts retries across both retry cases together, so a closed connection followed by
            // 503 responses shares one budget.
            var serviceUnavailable = 0;

            try
            {
                // The token is thread-static, so it is visible only to code running on this thread
                // during the action; the finally block resets it to None so a later command on the
                // same thread never sees a stale token.
                currentCancellationToken = CancellationToken;

                // Retry twice after 1,2 + <1 secs before terminating the command.
                while (true)
                {
                    try
                    {
                        // A successful call ends the command at once; every other path either
                        // loops again or throws.
                        action.Invoke(status, CancellationToken);
                        return;
                    }
                    catch (WebException exception)
                    {
                        // Check for retry cases.
                        if (exception.Status == WebExceptionStatus.ConnectionClosed)
                            if (++serviceUnavailable <= 1)
                                continue;

                        // Let's transform the exceptions into our exception hierarchy.
                        if (exception.Status == WebExceptionStatus.TrustFailure)
                            throw new AbortedException(exception.Message);

                        // A canceled request is treated as an abort of the command rather than as
                        // a connection fault.
                        if (exception.Status == WebExceptionStatus.RequestCanceled)
                            throw new CommandAbortedException();

                        // Every status other than trust failure, cancellation and protocol error
                        // is reported as a connection problem for this account.
                        if (exception.Status != WebExceptionStatus.ProtocolError)
                            throw new ConnectionException(account, exception.Message, exception);
                        
                        // The ProtocolError is a bit more complicated...
                        var res = exception.Response as HttpWebResponse;
                        // A protocol error without an HTTP response skips the retry and 304 checks
                        // and falls through to logging.
                        if (res != null)
                        {
                            // Check for retry case.
                            if (res.StatusCode == HttpStatusCode.ServiceUnavailable)
                                if (++serviceUnavailable < 3)    // 2^(1-1) + 2^(2-1) = 3
                                    if (!CancellationToken.WaitHandle.WaitOne((1 << (serviceUnavailable - 1)) * 1000 + new Random().Next(1000)))
                                        continue;

                            // 304 Not Modified
                            if (res.StatusCode == HttpStatusCode.NotModified)
                                throw new CommandAbortedException();
                        }

                        // Log the exception.
                        if (account.LoggingStream != null)
                        {
                            // The message line is written before the try, so it is logged even
                            // when copying the response body fails.
                            account.LoggingStream.WriteLine("Web exception: " + exception.Message);
                            try
                            {
                                // Flushing the writer first keeps its buffered text ahead of the
                                // raw body bytes written to the base stream.
                                account.LoggingStream.Flush();
                                Streams.StreamHelper.CopyStream(exception.Response.GetResponseStream(), account.LoggingStream.BaseStream);
                                account.LoggingStream.WriteLine();
                            }
                            catch (Exception) {}
                        }

						// The web exception message becomes format argument {0}, and the caller's
						// parameters follow as {1}, {2} and so on.
						throw new OperationException(string.Format(errorString, new object[] {exception.Message}.Concat(errorParams).ToArray()), exception);
                    }
                    catch (System.SystemException exception)
                    {
                        // Other system exceptions raised by the action, including ones thrown
                        // outside the web stack, are all reported as connection problems.
                        throw new ConnectionException(account, exception.Message, exception);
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
