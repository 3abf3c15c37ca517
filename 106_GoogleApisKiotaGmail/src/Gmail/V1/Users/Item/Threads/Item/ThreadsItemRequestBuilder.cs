using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Modify;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Trash;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash;
using Google.Apis.Kiota.Gmail.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\threads\{id}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class ThreadsItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The modify property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Modify.ModifyRequestBuilder Modify
        {
            // The child builders reuse this builder's PathParameters, which already hold "userId"
            // and "id", so the child URLs resolve to the same thread.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Modify.ModifyRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The trash property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Trash.TrashRequestBuilder Trash
        {
            // Trash is the reversible alternative to DeleteAsync. A thread trashed here can be
            // restored through Untrash.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Trash.TrashRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The untrash property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash.UntrashRequestBuilder Untrash
        {
            // Untrash is the counterpart of Trash and takes no request body.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash.UntrashRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new ThreadsItemRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ThreadsItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/threads/{id}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,format*,key*,metadataHeaders*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new ThreadsItemRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ThreadsItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/threads/{id}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,format*,key*,metadataHeaders*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Immediately and permanently deletes the specified thread. Any messages that belong to the thread are also deleted. This operation cannot be undone. Prefer threads.trash instead.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Runtime.Serialization.SerializationException">Thrown when serialization fails</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">Thrown when API error occurs</exception>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder.ThreadsItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The same request construction as ToDeleteRequestInformation is used, so DeleteAsync
            // and a manually sent request behave identically.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // Any 4xx or 5xx status is thrown as a GoogleApiException. Only a success status
            // completes the task without error.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // SendNoContentAsync does not parse a body, so a successful delete returns nothing.
            // The deletion is permanent, and messages in the thread go with it.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets the specified thread.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Runtime.Serialization.SerializationException">Thrown when serialization fails</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">Thrown when API error occurs</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.ThreadObject?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder.ThreadsItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The response is deserialized as ThreadObject. How many message fields it holds
            // depends on the format and metadataHeaders query values.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ThreadObject>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ThreadObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Immediately and permanently deletes the specified thread. Any messages that belong to the thread are also deleted. This operation cannot be undone. Prefer threads.trash instead.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentOutOfRangeException"></exception>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder.ThreadsItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
            // The DELETE uses the same template as GET, so query parameters meant for GET, such as
            // format, have no slot in the delete query class.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // Accept is still set to JSON even though no body is expected, so that an error body
            // can be parsed into the exception.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets the specified thread.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentOutOfRangeException"></exception>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder.ThreadsItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // PathParameters must hold both "userId" and "id". The indexer on
            // ThreadsRequestBuilder supplies "id".
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL replaces the template entirely, including the thread id.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Immediately and permanently deletes the specified thread. Any messages that belong to the thread are also deleted. This operation cannot be undone. Prefer threads.trash instead.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ThreadsItemRequestBuilderDeleteQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// This property shares the "alt" name with AltAsDeleteAltQueryParameterType, so set
            /// only one of the two.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media (e.g. "raw", "multipart").
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// The obsolete string form of the percent-encoded "$.xgafv" parameter. Prefer the
            /// typed property below.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
#pragma warning disable CS1591
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>
            /// This shares its query name with the obsolete Xgafv string property.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ThreadsItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder.ThreadsItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Gets the specified thread.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ThreadsItemRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// This property shares the "alt" name with AltAsGetAltQueryParameterType, so set only
            /// one of the two.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// The format to return the messages in.
            /// </summary>
            [QueryParameter("format")]
            public string? Format { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// When given and format is METADATA, only include headers specified.
            /// </summary>
            [QueryParameter("metadataHeaders")]
            public string? MetadataHeaders { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media (e.g. "raw", "multipart").
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// The obsolete string form of "$.xgafv". Set it or the typed property below, but not
            /// both.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
#pragma warning disable CS1591
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>
            /// The typed form of "$.xgafv". It maps to the same query name as Xgafv.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ThreadsItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder.ThreadsItemRequestBuilderGetQueryParameters>
        {
        }
    }
}
