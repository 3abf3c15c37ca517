namespace Microsoft.Exchange.WebServices.Data
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Threading;
    using RenriVel.Accounts;
    using RenriVel.Commands;
    using RenriVel.Collections;
    using RenriVel.Streams;
    using RenriVel.Protocols.Exchange;

    /// <inheritdoc />
    internal class EwsHttpWebRequestFactory : IEwsHttpWebRequestFactory
    {
        private readonly HttpClient httpClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="EwsHttpWebRequestFactory"/> class.
        /// </summary>
        /// <param name="account">The account</param>
        /// <param name="credentials">Transport credentials</param>
        /// <param name="timeout">A timeout in seconds.</param>
        public EwsHttpWebRequestFactory(ExchangeAccount account, ICredentials credentials, int? timeout = null)
        {
            // The account's own proxy wins. If it has none, the proxy of the bound account is
            // used, but only when that account is an ExchangeAccount.
            var proxyUrl = account.ExchangeConfiguration.WebProxy;
            if (proxyUrl == null)
            {
                proxyUrl = (account.BindingAccount as ExchangeAccount)?.ExchangeConfiguration.WebProxy;
            }

            // The second argument to WebProxy is false, so local addresses also go through the
            // proxy. A null proxy URL passes no explicit proxy.
            this.httpClient = account.Controller.CreateHttpClient(
                credentials,
                account.LoggingWriter,
                account.EnableAuthLog,
                true,
                true,
                proxyUrl != null ? new WebProxy(proxyUrl, false) : null,
                useDecompression: true);
            // The timeout is given in seconds; 30 becomes a 30-second client timeout. Null keeps
            // the client's existing timeout.
            if (timeout != null)
            {
                this.httpClient.Timeout = TimeSpan.FromSeconds(timeout.Value);
            }
        }

        /// <inheritdoc />
        IEwsHttpWebRequest IEwsHttpWebRequestFactory.CreateRequest(Uri uri)
        {
            // Handle the throurgh-queue case. It hapapens when user's code inside a command accesses to EWS objects.
            // When that happens, we use the cancellation token passed through the command. Otherwise, using none instead.
            return new EwsHttpWebRequest(
                this.httpClient,
                uri,
                SynchronizationQueueSource.IsThisQueueThread() ? ExchangeGenericCommand.currentCancellationToken.Value : CancellationToken.None);
        }

        /// <inheritdoc />
        IEwsHttpWebResponse IEwsHttpWebRequestFactory.CreateExceptionResponse(WebException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // Only EwsHttpWebException carries a response. The WebExceptions built in
            // GetResponseAsync have none and are rejected here.
            if (!(exception is EwsHttpWebException webExp))
            {
                throw new InvalidOperationException("The exception does not contain response.");
            }

            // Uses the same token choice as CreateRequest, so reading the error body follows the
            // command's cancellation.
            return new EwsHttpWebResponse(webExp.Response, SynchronizationQueueSource.IsThisQueueThread() ? ExchangeGenericCommand.currentCancellationToken.Value : CancellationToken.None);
        }
    }
}
