/*
 * Sends a single autodiscover request and reduces the outcome to a DiscoveryClientStatus, which
 * Discoverable interprets. A file URI is read from disk. Otherwise the client sends either a POST
 * carrying an XML request or a plain GET through one HttpClient, built by the interaction
 * controller with a five-second timeout. HandleResponseAsync picks a handler by status code, gated
 * by DiscoveryOptions flags, and successful XML bodies are deserialized into
 * AutodiscoverResponseXml. Transport failures become NotFound, untrusted certificates carry their
 * validation info, and cancellation is split into timeout versus user abort.
 */
namespace RenriVel.Accounts.AutoDiscover
{
    using RenriVel.Mail;
    using RenriVel.Protocols;
    using RenriVel.Resources.Accounts;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using static XmlProviderAutodiscover;

    public class DiscoveryClient : IDisposable
    {
        /// <summary>
        /// Owned by this instance and reused for every DiscoverAsync call; released in Dispose.
        /// </summary>
        private readonly HttpClient client;

        /// <summary>
        /// The credentials given to the constructor, exposed so Discoverable can hand them to
        /// account-creation handlers.
        /// </summary>
        public ICredentials? Credentials { get; }

        public DiscoveryClient(IInteractionController interactionController, ICredentials credentials)
        {
            client = interactionController.CreateHttpClient(credentials, null, false, true);
            // A timeout surfaces as a TaskCanceledException and is reported as NotFound, so a slow
            // endpoint costs at most five seconds per request.
            client.Timeout = TimeSpan.FromSeconds(5);

            Credentials = credentials;
        }

        public async Task<DiscoveryClientStatus> DiscoverAsync(Uri uri, MailAddress? email, DiscoveryOptions options, CancellationToken cancellationToken)
        {
            try
            {
                // File endpoints skip HTTP and all options: a missing file gives NotFound and
                // unreadable XML gives NotSupported.
                if (uri.Scheme == "file")
                {
                    var fi = new FileInfo(uri.AbsolutePath);
                    if (!fi.Exists)
                        return new DiscoveryClientStatus(AutoDiscoverStatus.NotFound, uri);

                    using var stream = fi.OpenRead();
                    var responseXml = DeserializeResponseXml(stream);
                    if (responseXml is null)
                        return new DiscoveryClientStatus(AutoDiscoverStatus.NotSupported, uri);

                    return new DiscoveryClientStatus(AutoDiscoverStatus.OK, uri, response: responseXml);
                }

                // The XML request needs the address, so callers must supply an email whenever
                // AllowPostingXmlRequest is set.
                using var request = options.HasFlag(DiscoveryOptions.AllowPostingXmlRequest) ? CreateXmlRequest(uri, email!) : CreatePlainRequest(uri);
                // ResponseHeadersRead returns once headers arrive, so the body is read only if
                // HandleOkAsync parses it; the response is disposed when this method returns.
                using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                return await HandleResponseAsync(response, uri, options);
            }
            catch (UntrustedCertificateException ce)
            {
                // The validation info travels to Discoverable, which returns it in a
                // certificate-not-trusted result.
                return new DiscoveryClientStatus(AutoDiscoverStatus.SiteCertificateNotTrusted, uri, certificateValidationInfo: ce.ValidationInfo);
            }
            catch (HttpRequestException)
            {
                // Connection and name-resolution failures count as no endpoint at this address.
                return new DiscoveryClientStatus(AutoDiscoverStatus.NotFound, uri);
            }
            catch (Win32Exception)
            {
                return new DiscoveryClientStatus(AutoDiscoverStatus.NotFound, uri);
            }
            catch (TaskCanceledException cancelled)
            {
                // HttpClient's own timeout arrives as a TaskCanceledException wrapping a
                // TimeoutException; any other cancellation, such as the caller's token, is
                // reported as UserAborted.
                if (cancelled.InnerException is TimeoutException)
                    return new DiscoveryClientStatus(AutoDiscoverStatus.NotFound, uri);

                return new DiscoveryClientStatus(AutoDiscoverStatus.UserAborted, uri);
            }
        }

        public void Dispose()
        {
            client.Dispose();
        }

        private static HttpRequestMessage CreateXmlRequest(Uri uri, MailAddress email)
        {
            // The body names the acceptable response schema and the address being looked up.
            var requestXml = new AutodiscoverRequestXml
            {
                Request = new RequestXml
                {
                    AcceptableResponseSchema = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a",
                    EMailAddress = email.Address
                },
            };
            // Not disposed here; the stream is handed to StreamContent, which disposes it together
            // with the content.
            var memoryStream = new MemoryStream();
            new XmlSerializer(typeof(AutodiscoverRequestXml)).Serialize(memoryStream, requestXml);
            // Rewinds after serializing so StreamContent sends from the start; without this the
            // body would be empty.
            memoryStream.Position = 0;

            var content = new StreamContent(memoryStream);
            content.Headers.ContentType = new MediaTypeHeaderValue("text/xml");

            var result = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = content
            };
            // Accepts both XML media types the reply may use.
            result.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
            result.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("text/xml"));
            return result;
        }

        /// <summary>
        /// Used when XML posting is off: a bare GET to the endpoint.
        /// </summary>
        private static HttpRequestMessage CreatePlainRequest(Uri uri) => new(HttpMethod.Get, uri);

        private static async Task<AutodiscoverResponseXml?> CreateResponseAsync(HttpResponseMessage response)
        {
            try
            {
                using var responseStream = await response.Content.ReadAsStreamAsync();
                return DeserializeResponseXml(responseStream);
            }
            catch
            {
                // Any read or parse failure yields null, which HandleOkAsync turns into
                // NotSupported.
                return null;
            }
        }

        private static AutodiscoverResponseXml? DeserializeResponseXml(Stream stream)
        {
            try
            {
                return new XmlSerializer(typeof(AutodiscoverResponseXml)).Deserialize(stream) as AutodiscoverResponseXml;
            }
            catch
            {
                // Malformed XML or a different root element yields null instead of throwing.
                return null;
            }
        }

        /// <summary>
        /// Order matters: 302 and 401 are tested before the general 300-and-above branch. A 302
        /// with Handle302Found off but Handle300Plus on, or a 401 with only Handle300Plus set,
        /// therefore ends as NotSupported.
        /// </summary>
        private static async Task<DiscoveryClientStatus> HandleResponseAsync(HttpResponseMessage response, Uri uri, DiscoveryOptions options)
        {
            var statusCode = response.StatusCode;
            if (options.HasFlag(DiscoveryOptions.Handle302Found) && statusCode == HttpStatusCode.Found)
                return HandleFound(response, uri);

            if (options.HasFlag(DiscoveryOptions.Handle401Unauthorized) && (statusCode == HttpStatusCode.Unauthorized || response.IsMsCredentialExpired()))
                return HandleUnauthorized(response, uri, options.HasFlag(DiscoveryOptions.AllowExchangeOnlineOAuth));

            if (options.HasFlag(DiscoveryOptions.Handle300Plus) && (int)statusCode >= 300)
                return HandleOtherRedirects(response, uri);

            if (options.HasFlag(DiscoveryOptions.Handle200Ok) && statusCode == HttpStatusCode.OK)
                return await HandleOkAsync(response, uri);

            // Status codes that no enabled flag covers, including any 2xx other than 200, end as
            // NotSupported.
            return new DiscoveryClientStatus(AutoDiscoverStatus.NotSupported, uri);
        }

        private static DiscoveryClientStatus HandleFound(HttpResponseMessage response, Uri uri)
        {
            var newUri = response.Headers.Location;
            if (newUri is null)
                return new DiscoveryClientStatus(AutoDiscoverStatus.NotFound, uri);
            else if (!newUri.IsAbsoluteUri)
                return new DiscoveryClientStatus(AutoDiscoverStatus.Redirect, new Uri(uri, newUri));
            switch (newUri.Scheme)
            {
                case "http":
                case "https":
                    return new DiscoveryClientStatus(AutoDiscoverStatus.Redirect, newUri);
            }
            // An absolute Location with a scheme other than http or https is reported as NotFound,
            // carrying the rejected URI.
            return new DiscoveryClientStatus(AutoDiscoverStatus.NotFound, newUri);
        }

        private static DiscoveryClientStatus HandleUnauthorized(HttpResponseMessage response, Uri uri, bool allowExchangeOnlineOAuth)
        {
            if (!allowExchangeOnlineOAuth)
                return new DiscoveryClientStatus(AutoDiscoverStatus.Unauthorized, uri);

            // Names the provider only when a WWW-Authenticate challenge offers Bearer;
            // Discoverable passes this name into the unauthorized result.
            var oauthProviderName = response.IsBearerSupported() ? "Microsoft Online" : null;
            return new DiscoveryClientStatus(AutoDiscoverStatus.Unauthorized, uri, oAuthProviderName: oauthProviderName);
        }

        private static DiscoveryClientStatus HandleOtherRedirects(HttpResponseMessage response, Uri uri)
        {
            return new DiscoveryClientStatus(AutoDiscoverStatus.NotSupported, uri);
        }

        private static async Task<DiscoveryClientStatus> HandleOkAsync(HttpResponseMessage response, Uri uri)
        {
            AutodiscoverResponseXml? specificResponse = null;

            // A body with a missing or non-XML content type is never read and yields NotSupported.
            if (response.Content.Headers.ContentType?.IsXml() == true)
                specificResponse = await CreateResponseAsync(response);

            return specificResponse is not null ? new DiscoveryClientStatus(AutoDiscoverStatus.OK, uri, response: specificResponse) : new DiscoveryClientStatus(AutoDiscoverStatus.NotSupported, uri);
        }
    }
}
