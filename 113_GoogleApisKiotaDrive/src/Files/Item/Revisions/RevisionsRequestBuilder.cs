#pragma warning disable CS0618
using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Item.Revisions {
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\revisions
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class RevisionsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>Gets an item from the Google.Apis.Kiota.Drive.files.item.revisions.item collection</summary>
        /// <param name="position">The identifier of the revision.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder this[string position] { get {
            // Copy the parent's path parameters so that adding the revision id never changes the
            // dictionary this builder still uses for the collection URL. Each indexer call gets
            // its own copy, so two item builders made from the same collection builder do not
            // share or overwrite each other's revisionId. Dictionary.Add throws ArgumentException
            // if the copied parameters already hold a "revisionId" key. That can happen if a
            // caller passed one in through the public constructor.
            var urlTplParams = new Dictionary<string, object>(PathParameters);
            // The key must match the {revisionId} placeholder in the item builder's URL template
            // exactly, or the expanded URL is left without the revision segment.
            urlTplParams.Add("revisionId", position);
            // The new builder shares this builder's request adapter, so the same authentication,
            // base URL and serializers apply to item requests.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder(urlTplParams, RequestAdapter);
        } }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Revisions.RevisionsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public RevisionsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/revisions{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Revisions.RevisionsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public RevisionsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/revisions{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists a file's revisions.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.RevisionList"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.RevisionList> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.RevisionsRequestBuilder.RevisionsRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Building the request first means every query option and header from the
            // configuration callback is in place before anything is sent.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // "XXX" is the wildcard key the request adapter matches against any 4XX or 5XX status
            // code. Every error response is therefore deserialized into GoogleApiException and
            // thrown. A more specific key, such as "404", would have to be added alongside it to
            // map that status differently.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // A successful response body is parsed into RevisionList through its discriminator
            // factory. To read more than one page, pass the response's nextPageToken back in
            // through the PageToken query option on the next call. ConfigureAwait(false) keeps the
            // continuation off any captured synchronization context, so library callers that block
            // on the task do not deadlock.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.RevisionList>(requestInfo, global::Google.Apis.Kiota.Drive.Models.RevisionList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists a file's revisions.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.RevisionsRequestBuilder.RevisionsRequestBuilderGetQueryParameters>> requestConfiguration = default)
        {
            // UrlTemplate and PathParameters are taken from this builder. A builder made with
            // WithUrl therefore sends to its raw URL and ignores the template.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Query parameter properties left null are left out of the expanded URL, because every
            // variable in the template is optional.
            requestInfo.Configure(requestConfiguration);
            // TryAdd only adds the header when it is missing, and it runs after Configure. An
            // Accept header set in the configuration callback is therefore kept rather than
            // replaced.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Revisions.RevisionsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public RevisionsRequestBuilder WithUrl(string rawUrl)
        {
            // Only the request adapter carries over. Path parameters and query options set on this
            // builder are not copied to the new one.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Revisions.RevisionsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists a file's revisions.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class RevisionsRequestBuilderGetQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
#nullable restore
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>The maximum number of revisions to return per page.</summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>The token for continuing a previous list request on the next page. This should be set to the value of 'nextPageToken' from the previous response.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable enable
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
        public partial class RevisionsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.RevisionsRequestBuilder.RevisionsRequestBuilderGetQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
