using Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item;
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies {
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\comments\{commentId}\replies
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class RepliesRequestBuilder : BaseRequestBuilder
    {
        /// <summary>Gets an item from the Google.Apis.Kiota.Drive.files.item.comments.item.replies.item collection</summary>
        /// <param name="position">The replyId of the comment</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder this[string position] { get => new global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder(new Dictionary<string, object>(PathParameters) { { "replyId", position }, }, RequestAdapter); }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public RepliesRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/comments/{commentId}/replies{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeDeleted*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public RepliesRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/comments/{commentId}/replies{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeDeleted*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }

        /// <summary>
        /// Gets a list of replies to a comment.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.ReplyList"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.ReplyList?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder.RepliesRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built by the same method callers can use on their own, so any header
            // or query setting added there also applies here.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key maps every failing status code to GoogleApiException, so callers get
            // one typed error for both client and server failures instead of a separate entry per
            // code.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // Returns null when the response body is empty; the awaiting continuation is not bound
            // to the caller's synchronization context.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.ReplyList>(requestInfo, global::Google.Apis.Kiota.Drive.Models.ReplyList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a new reply to a comment.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Reply"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.Reply?> PostAsync(global::Google.Apis.Kiota.Drive.Models.Reply body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder.RepliesRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Checked before the request is built, so a null body fails at once with
            // ArgumentNullException and no request is sent.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The builder repeats the null check, because it can also be called directly without
            // going through this method.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Every failing status goes to GoogleApiException through the "XXX" catch-all, the
            // same as for listing.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The created reply is read back from the response; this can be null if the service
            // returns no body.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.Reply>(requestInfo, global::Google.Apis.Kiota.Drive.Models.Reply.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets a list of replies to a comment.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder.RepliesRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // Path parameters carry fileId and commentId from the parent builders; the template
            // expands them along with any query values that were set.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configuration runs before the Accept header is added, so a caller-supplied Accept
            // header is kept, because TryAdd does not overwrite it.
            requestInfo.Configure(requestConfiguration);
            // Only adds the header when the configuration did not already set it.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Creates a new reply to a comment.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Drive.Models.Reply body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder.RepliesRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // Guards direct callers too, since this method is public and serializing a null body
            // would fail later and less clearly.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // POST goes to the collection URL; the new reply's id is assigned by the service, not
            // by this builder.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Applied before the headers and content, so query parameters, headers and options
            // from the caller are in place first.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves any Accept value that the configuration already set unchanged.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized as JSON with the adapter's serialization factory; it must be
            // set after Configure so that the configuration cannot replace the content.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the adapter; path parameters of this instance are
            // dropped, so rawUrl must already name the file, comment and any query string.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Gets a list of replies to a comment.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class RepliesRequestBuilderGetQueryParameters 
#pragma warning restore CS1591
        {
            /// <summary>Data format for the response.</summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.
            /// Default value: json.</summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            public string? Alt { get; set; }
            /// <summary>Data format for response.
            /// Default value: json.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>Whether to include deleted replies. Deleted replies will not include their original content.</summary>
            [QueryParameter("includeDeleted")]
            public bool? IncludeDeleted { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>The maximum number of replies to return per page.
            /// Default value: 20.</summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>The continuation token, used to page through large result sets. Provide this value in a subsequent request to return the next page of results.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.
            /// Default value: true.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class RepliesRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder.RepliesRequestBuilderGetQueryParameters>
#pragma warning restore CS1591
        {
        }
        /// <summary>
        /// Creates a new reply to a comment.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class RepliesRequestBuilderPostQueryParameters 
#pragma warning restore CS1591
        {
            /// <summary>Data format for the response.</summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.
            /// Default value: json.</summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            public string? Alt { get; set; }
            /// <summary>Data format for response.
            /// Default value: json.</summary>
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
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.
            /// Default value: true.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class RepliesRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.RepliesRequestBuilder.RepliesRequestBuilderPostQueryParameters>
#pragma warning restore CS1591
        {
        }
    }
}
