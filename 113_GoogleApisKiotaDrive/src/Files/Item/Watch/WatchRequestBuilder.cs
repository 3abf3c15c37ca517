#pragma warning disable CS0618
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Item.Watch {
    /// <summary>
    /// Builds and executes requests for operations under /files/{fileId}/watch
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WatchRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WatchRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/watch{?%24%2Exgafv*,access_token*,acknowledgeAbuse*,alt*,callback*,fields*,includeLabels*,includePermissionsForView*,key*,oauth_token*,prettyPrint*,quotaUser*,supportsAllDrives*,supportsTeamDrives*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WatchRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/watch{?%24%2Exgafv*,access_token*,acknowledgeAbuse*,alt*,callback*,fields*,includeLabels*,includePermissionsForView*,key*,oauth_token*,prettyPrint*,quotaUser*,supportsAllDrives*,supportsTeamDrives*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Subscribe to changes for a file.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Channel"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="body"/> is <c>null</c>.</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.Channel> PostAsync(global::Google.Apis.Kiota.Drive.Models.Channel body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // Checked up front so a missing channel description fails before any request is built.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // The catch-all "XXX" key turns every error status from the subscription call into a
            // GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // On success the server's Channel is returned, which is the caller's only record of
            // the subscription it created; discarding it leaves no handle for the channel.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.Channel>(requestInfo, global::Google.Apis.Kiota.Drive.Models.Channel.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Subscribe to changes for a file.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="body"/> is <c>null</c>.</exception>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Drive.Models.Channel body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>> requestConfiguration = default) {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // POST against /files/{fileId}/watch; fileId comes from the PathParameters handed down
            // by the parent file builder, so a builder made without it yields an unexpanded path.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // TryAdd after Configure keeps any Accept header supplied by the caller.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The Channel body is serialized as JSON here, so the adapter needs a JSON serializer
            // registered for that content type.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder WithUrl(string rawUrl) {
            // Only the raw URL is used; the fileId held in this builder's path parameters is
            // ignored.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Subscribe to changes for a file.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WatchRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters> {
        }
        /// <summary>
        /// Subscribe to changes for a file.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WatchRequestBuilderPostQueryParameters {
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Whether the user is acknowledging the risk of downloading known malware or other abusive files. This is only applicable when alt=media.</summary>
            [QueryParameter("acknowledgeAbuse")]
            public bool? AcknowledgeAbuse { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>A comma-separated list of IDs of labels to include in the labelInfo part of the response.</summary>
            [QueryParameter("includeLabels")]
            public string? IncludeLabels { get; set; }
            /// <summary>Specifies which additional view's permissions to include in the response. Only 'published' is supported.</summary>
            [QueryParameter("includePermissionsForView")]
            public string? IncludePermissionsForView { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that's used to store per-user quota for non-OAuth requests.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Whether the requesting application supports both My Drives and shared drives.</summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>Deprecated: Use `supportsAllDrives` instead.</summary>
            [QueryParameter("supportsTeamDrives")]
            public bool? SupportsTeamDrives { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
    }
}
#pragma warning restore CS0618
