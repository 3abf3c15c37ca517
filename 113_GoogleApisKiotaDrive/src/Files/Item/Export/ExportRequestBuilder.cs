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
namespace Google.Apis.Kiota.Drive.Files.Item.Export {
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\export
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ExportRequestBuilder : BaseRequestBuilder {
        /// <summary>Instantiates a new <see cref="ExportRequestBuilder"/> and sets the default values.</summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ExportRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/export?mimeType={mimeType}{&%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>Instantiates a new <see cref="ExportRequestBuilder"/> and sets the default values.</summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ExportRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/export?mimeType={mimeType}{&%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Exports the contents of a Google Workspace document.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Threading.Tasks.TaskCanceledException">Thrown when the request times out or is cancelled.</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 401</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 5XX</exception>
        public async Task GetAsync(Action<RequestConfiguration<ExportRequestBuilder.ExportRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The query options, including the mime type this operation needs, travel only through
            // the configuration callback; this method adds nothing of its own.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Every non-success status maps to GoogleApiException through the "XXX" catch-all key,
            // so a failed export throws rather than returning silently.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue }
            };
            // SendNoContentAsync discards the response body, so exported content is not returned
            // from this call; only success or an exception comes back.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Exports the contents of a Google Workspace document.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<ExportRequestBuilder.ExportRequestBuilderGetQueryParameters>>? requestConfiguration = default) {
            // Unlike the other templates, mimeType is a plain "?mimeType={mimeType}" segment, not
            // an optional "{?...*}" expansion. It is always emitted, even with an empty value when
            // MimeType is left null.
            var requestInfo = new RequestInformation(HttpMethod.GET, UrlTemplate, PathParameters);
            // Query options are copied from the callback here, and they must be in place before
            // the URL template is expanded at send time.
            requestInfo.Configure(requestConfiguration);
            // This asks for JSON even though an export's body is in the chosen format; TryAdd
            // keeps any Accept value the caller set in the configuration.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="ExportRequestBuilder"/></returns>
        public ExportRequestBuilder WithUrl(string rawUrl) {
            // Any mimeType or other options on this builder are lost; the raw URL must already
            // contain them.
            return new ExportRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Exports the contents of a Google Workspace document.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ExportRequestBuilderGetQueryParameters {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>Required: The MIME type of the format requested for this export.</summary>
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
            /// <summary>Upload protocol for media.</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ExportRequestBuilderGetRequestConfiguration : RequestConfiguration<ExportRequestBuilder.ExportRequestBuilderGetQueryParameters> {
        }
    }
}
