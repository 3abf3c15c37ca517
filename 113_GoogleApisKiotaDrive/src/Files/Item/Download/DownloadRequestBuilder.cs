using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using HttpMethod = Microsoft.Kiota.Abstractions.Method;
namespace Google.Apis.Kiota.Drive.Files.Item.Download {
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\download
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class DownloadRequestBuilder : BaseRequestBuilder {
        /// <summary>Instantiates a new <see cref="DownloadRequestBuilder"/> and sets the default values.</summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DownloadRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/download{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,mimeType*,oauth_token*,prettyPrint*,quotaUser*,revisionId*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>Instantiates a new <see cref="DownloadRequestBuilder"/> and sets the default values.</summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DownloadRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/download{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,mimeType*,oauth_token*,prettyPrint*,quotaUser*,revisionId*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Downloads content of a file.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Threading.Tasks.TaskCanceledException">Thrown when the request times out or is cancelled.</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 401</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 5XX</exception>
        public async Task<Operation?> PostAsync(Action<RequestConfiguration<DownloadRequestBuilder.DownloadRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The request is built from the configuration alone; no body is sent with this POST.
            var requestInfo = ToPostRequestInformation(requestConfiguration);
            // The "XXX" key sends every error status to GoogleApiException, so a rejected download
            // throws instead of yielding a null Operation.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue }
            };
            // The response is parsed as an Operation rather than as file bytes; the result may be
            // null when the adapter gets an empty body.
            return await RequestAdapter.SendAsync<Operation>(requestInfo, global::Google.Apis.Kiota.Drive.Models.Operation.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Downloads content of a file.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToPostRequestInformation(Action<RequestConfiguration<DownloadRequestBuilder.DownloadRequestBuilderPostQueryParameters>>? requestConfiguration = default) {
            // POST is used with no content, so only the URL, which holds the file id plus any
            // mimeType or revisionId that was set, describes the request.
            var requestInfo = new RequestInformation(HttpMethod.POST, UrlTemplate, PathParameters);
            // Configure comes before the default header, so the caller's headers and query options
            // take precedence.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an existing Accept header in place; the default applies only when the
            // caller set none.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="DownloadRequestBuilder"/></returns>
        public DownloadRequestBuilder WithUrl(string rawUrl) {
            // The new builder ignores this builder's path parameters and query options; only the
            // raw URL and adapter are kept.
            return new DownloadRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Downloads content of a file.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class DownloadRequestBuilderPostQueryParameters {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>The MIME type the file should be downloaded as.</summary>
            [QueryParameter("mimeType")]
            public string? MimeType { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Id of the blob revision to be downloaded. This field is required for blob downloads for blob resources that have multiple revisions. If unspecified, the latest revision will be returned.</summary>
            [QueryParameter("revisionId")]
            public string? RevisionId { get; set; }
            /// <summary>Upload protocol for media.</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class DownloadRequestBuilderPostRequestConfiguration : RequestConfiguration<DownloadRequestBuilder.DownloadRequestBuilderPostQueryParameters> {
        }
    }
}
