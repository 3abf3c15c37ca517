using Google.Apis.Kiota.Drive.Files.Item.Comments.Item;
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Item.Comments {
    /// <summary>
    /// Builds and executes requests for operations under /files/{fileId}/comments
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class CommentsRequestBuilder : BaseRequestBuilder {
        /// <summary>Gets an item from the Google.Apis.Kiota.drive.files.item.comments.item collection</summary>
        /// <param name="position">Unique identifier for a <see cref="global::Google.Apis.Kiota.Drive.Models.Comment"/> of the comment to get.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.WithCommentItemRequestBuilder"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When any of the passed parameters are null.</exception>
        /// <exception cref="global::System.ArgumentOutOfRangeException">When any of the passed parameters do not match the expected format or pattern.</exception>
        public WithCommentItemRequestBuilder this[string position] {
            get {
                // The indexer copies PathParameters into a new dictionary before adding commentId,
                // so the child builder gets its own map and this builder's parameters are never
                // changed. Indexing the same builder twice with different ids therefore gives two
                // independent children. A null or empty position is stored as given and only
                // fails, if at all, when the URL template is expanded later.
                return new WithCommentItemRequestBuilder(new Dictionary<string, object>(PathParameters) {
                {"commentId", position},
            }, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new CommentsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CommentsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/comments{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeDeleted*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,startModifiedTime*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new CommentsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CommentsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/comments{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeDeleted*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,startModifiedTime*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Lists a file's comments.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.CommentList"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <exception cref="global::System.ArgumentNullException">When the instance has no request adapter.</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.CommentList?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.CommentsRequestBuilder.CommentsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The request is built first through ToGetRequestInformation, so a caller who only
            // needs the RequestInformation and the one who sends it get the same URL, headers and
            // query options.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The single key "XXX" is a wildcard that maps every 4XX and 5XX status to
            // GoogleApiException. A more specific key such as "404" would be needed if one status
            // had to map to a different error type.
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // SendAsync deserializes a success body with CommentList's factory. The result is
            // nullable because an empty success body yields null rather than an exception.
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, which matters when a UI thread blocks on the task.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.CommentList>(requestInfo, global::Google.Apis.Kiota.Drive.Models.CommentList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a comment on a file.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Comment"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <exception cref="global::System.ArgumentNullException">When the instance has no request adapter.</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.Comment?> PostAsync(global::Google.Apis.Kiota.Drive.Models.Comment body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.CommentsRequestBuilder.CommentsRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The null check runs before anything is built, so a null body fails at once with
            // ArgumentNullException instead of reaching the serializer or the network.
            // ToPostRequestInformation repeats the check because it is also public and can be
            // called on its own.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The body is serialized into the request here, so later changes to the Comment object
            // do not alter a request that has already been built.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The reply is read back as a Comment, the created item as returned by the service.
            // Any 4XX or 5XX reply becomes a GoogleApiException through the wildcard mapping
            // above.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.Comment>(requestInfo, global::Google.Apis.Kiota.Drive.Models.Comment.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists a file's comments.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException">When the instance has no request adapter.</exception>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.CommentsRequestBuilder.CommentsRequestBuilderGetQueryParameters>>? requestConfiguration = default) {
            // The template and path parameters are passed unexpanded. fileId and baseurl must
            // already be present in PathParameters when the URL is finally resolved, and the query
            // part only gets the options the caller actually sets.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure applies the caller's headers, options and query parameters before the
            // default Accept header. Because TryAdd does not overwrite, a caller-set Accept header
            // is kept.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an existing Accept value untouched and only fills the default JSON
            // value when none is present.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Creates a comment on a file.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException">When the instance has no request adapter.</exception>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Drive.Models.Comment body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.CommentsRequestBuilder.CommentsRequestBuilderPostQueryParameters>>? requestConfiguration = default) {
            // The same null guard as in PostAsync, needed here because this method can be called
            // directly to build a request without sending it.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // POST to the collection URL creates a new comment; the commentId segment is never
            // part of this template.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Query parameters are mapped to template names through their QueryParameter
            // attributes, for example Xgafv to "%24%2Exgafv".
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is written as JSON with the serializer registered on RequestAdapter for
            // "application/json". If the adapter has no JSON serializer, this call fails while the
            // request is being built, not when it is sent.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns request builder with new URL.
        /// </summary>
        /// <returns>r <see cref="CommentsRequestBuilder"/></returns>
        /// <param name="rawUrl">Url raw string</param>
        public CommentsRequestBuilder WithUrl(string rawUrl) => new CommentsRequestBuilder(rawUrl, RequestAdapter);
        /// <summary>
        /// Lists a file's comments.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class CommentsRequestBuilderGetQueryParameters {
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#nullable restore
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
            /// <summary>If set, all comments and replies, including deleted comments and replies (with content stripped) will be returned.</summary>
            [QueryParameter("includeDeleted")]
            public bool? IncludeDeleted { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>The maximum number of comments to return per page. The default is 20.</summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>The token for continuing a previous list request on the next page. This should be set to the value of 'nextPageToken' from the previous response.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>The minimum value of 'modifiedDate' for the result comments (RFC 3339 date-time).</summary>
            [QueryParameter("startModifiedTime")]
            public string? StartModifiedTime { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
        }
        /// <summary>
        /// Lists a file's comments.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class CommentsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.CommentsRequestBuilder.CommentsRequestBuilderGetQueryParameters> {
        }
        /// <summary>
        /// Creates a comment on a file.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class CommentsRequestBuilderPostQueryParameters {
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
        }
        /// <summary>
        /// Creates a comment on a file.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class CommentsRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.CommentsRequestBuilder.CommentsRequestBuilderPostQueryParameters> {
        }
    }
}
