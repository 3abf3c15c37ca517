using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item {
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\comments\{commentId}\replies\{replyId}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithReplyItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithReplyItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/comments/{commentId}/replies/{replyId}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeDeleted*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithReplyItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/comments/{commentId}/replies/{replyId}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeDeleted*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }

        /// <summary>
        /// Deletes a reply.
        /// </summary>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder.WithReplyItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built by the public ToDeleteRequestInformation, so header and query
            // changes made there apply to this call as well.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // The "XXX" entry catches every failing status code and surfaces it as
            // GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // SendNoContentAsync ignores any response body, so a successful delete completes with
            // no value to inspect.
            await this.RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets a reply by ID.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Reply"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.Reply?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder.WithReplyItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Uses the public builder, so a caller who inspects ToGetRequestInformation sees the
            // same request that is sent.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Any failing status code is turned into GoogleApiException by the "XXX" catch-all
            // key.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // Yields null when the service returns an empty body; without IncludeDeleted set, a
            // deleted reply is handled by the service, not here.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.Reply>(requestInfo, global::Google.Apis.Kiota.Drive.Models.Reply.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates a reply with patch semantics.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Reply"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.Reply?> PatchAsync(global::Google.Apis.Kiota.Drive.Models.Reply body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder.WithReplyItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Rejects a null body before anything is built or sent, raising ArgumentNullException
            // with the parameter name.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The builder checks the body again, because it can also be called directly.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            // Failures with any status code map to GoogleApiException through the "XXX" key.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The updated reply is deserialized from the response and may be null when the body is
            // empty.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.Reply>(requestInfo, global::Google.Apis.Kiota.Drive.Models.Reply.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Deletes a reply.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder.WithReplyItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
            // Path parameters must contain fileId, commentId and replyId, which come from the
            // parent indexers or from the raw URL.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Caller configuration is applied first, so the TryAdd that follows cannot override a
            // custom Accept header.
            requestInfo.Configure(requestConfiguration);
            // Sent even though a delete returns no content, so that an error body, if any, comes
            // back as JSON for the error mapping.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets a reply by ID.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder.WithReplyItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // The same URL template serves get, patch and delete; only the method differs.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Runs before the default header is added, so any Accept header set by the caller
            // takes precedence.
            requestInfo.Configure(requestConfiguration);
            // TryAdd does nothing when Accept is already present.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates a reply with patch semantics.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Drive.Models.Reply body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder.WithReplyItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default)
        {
            // Public entry point, so it repeats the null guard and does not rely on PatchAsync.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // PATCH sends only what is serialized from the body, and the service applies it as a
            // partial update of the reply.
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            // Configuration is applied before the content is set, so the serialized body is the
            // last thing written to the request.
            requestInfo.Configure(requestConfiguration);
            // Leaves any Accept header from the configuration in place.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized as JSON through the adapter's serialization factory.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder WithUrl(string rawUrl)
        {
            // Only the adapter is carried over; the rawUrl must already contain the full reply
            // path, because this instance's path parameters are discarded.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Deletes a reply.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class WithReplyItemRequestBuilderDeleteQueryParameters 
#pragma warning restore CS1591
        {
            /// <summary>Data format for the response.</summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.
            /// Default value: json.</summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            public string? Alt { get; set; }
            /// <summary>Data format for response.
            /// Default value: json.</summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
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
        public class WithReplyItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder.WithReplyItemRequestBuilderDeleteQueryParameters>
#pragma warning restore CS1591
        {
        }
        /// <summary>
        /// Gets a reply by ID.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class WithReplyItemRequestBuilderGetQueryParameters 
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
            /// <summary>Whether to return deleted replies. Deleted replies will not include their original content.</summary>
            [QueryParameter("includeDeleted")]
            public bool? IncludeDeleted { get; set; }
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
        public class WithReplyItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder.WithReplyItemRequestBuilderGetQueryParameters>
#pragma warning restore CS1591
        {
        }
        /// <summary>
        /// Updates a reply with patch semantics.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class WithReplyItemRequestBuilderPatchQueryParameters 
#pragma warning restore CS1591
        {
            /// <summary>Data format for the response.</summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsPatchXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PatchXgafvQueryParameterType? XgafvAsPatchXgafvQueryParameterType { get; set; }
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.
            /// Default value: json.</summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            public string? Alt { get; set; }
            /// <summary>Data format for response.
            /// Default value: json.</summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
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
        public class WithReplyItemRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Comments.Item.Replies.Item.WithReplyItemRequestBuilder.WithReplyItemRequestBuilderPatchQueryParameters>
#pragma warning restore CS1591
        {
        }
    }
}
