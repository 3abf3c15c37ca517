using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using HttpMethod = Microsoft.Kiota.Abstractions.Method;
namespace Google.Apis.Kiota.Drive.Files.Item.ListLabels {
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\listLabels
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ListLabelsRequestBuilder : BaseRequestBuilder {
        /// <summary>Instantiates a new <see cref="ListLabelsRequestBuilder"/> and sets the default values.</summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ListLabelsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/listLabels{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>Instantiates a new <see cref="ListLabelsRequestBuilder"/> and sets the default values.</summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ListLabelsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/listLabels{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Lists the labels on a file.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Threading.Tasks.TaskCanceledException">Thrown when the request times out or is cancelled.</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 401</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 5XX</exception>
        public async Task<LabelList?> GetAsync(Action<RequestConfiguration<ListLabelsRequestBuilder.ListLabelsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The returned request carries the URL template, path parameters, query options and
            // Accept header; nothing is sent until SendAsync below.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key is a catch-all: any error status, whether 4XX or 5XX, is deserialized
            // into GoogleApiException and thrown instead of being parsed as a LabelList.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue }
            };
            // The result is nullable because the adapter can return null when the response has no
            // body; callers must check before reading labels or the next page token.
            return await RequestAdapter.SendAsync<LabelList>(requestInfo, global::Google.Apis.Kiota.Drive.Models.LabelList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists the labels on a file.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<ListLabelsRequestBuilder.ListLabelsRequestBuilderGetQueryParameters>>? requestConfiguration = default) {
            // The template expands only the query values that are set, so an empty configuration
            // yields just the base URL and file id, for example ".../files/abc/listLabels".
            var requestInfo = new RequestInformation(HttpMethod.GET, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, so a caller-supplied Accept header
            // is kept and TryAdd then leaves it unchanged.
            requestInfo.Configure(requestConfiguration);
            // TryAdd does not overwrite, so a header set by the configuration callback wins over
            // this default.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="ListLabelsRequestBuilder"/></returns>
        public ListLabelsRequestBuilder WithUrl(string rawUrl) {
            // The raw URL replaces the template outright; path parameters and query options set on
            // this builder are not carried over to the new one.
            return new ListLabelsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists the labels on a file.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ListLabelsRequestBuilderGetQueryParameters {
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
            /// <summary>The maximum number of labels to return per page. When not set, defaults to 100.</summary>
            [QueryParameter("maxResults")]
            public int? MaxResults { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>The token for continuing a previous list request on the next page. This should be set to the value of &lt;code&gt;nextPageToken&lt;/code&gt; from the previous response.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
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
        public class ListLabelsRequestBuilderGetRequestConfiguration : RequestConfiguration<ListLabelsRequestBuilder.ListLabelsRequestBuilderGetQueryParameters> {
        }
    }
}
