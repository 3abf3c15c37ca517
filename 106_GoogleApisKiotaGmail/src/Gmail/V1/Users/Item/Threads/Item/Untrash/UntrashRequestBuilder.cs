using Google.Apis.Kiota.Gmail.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\threads\{id}\untrash
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class UntrashRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new untrashRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UntrashRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/threads/{id}/untrash{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new untrashRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UntrashRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/threads/{id}/untrash{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Removes the specified thread from the TRASH label.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Runtime.Serialization.SerializationException">Thrown when serialization fails</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">Thrown when API error occurs</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.ThreadObject?> PostAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash.UntrashRequestBuilder.UntrashRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request has no body, so the thread is identified only by the "userId" and "id"
            // path parameters inherited from ThreadsItemRequestBuilder.
            var requestInfo = ToPostRequestInformation(requestConfiguration);
            // Any 4xx or 5xx status is thrown as a GoogleApiException, including the case where
            // the thread does not exist.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The updated thread is returned after untrashing, so callers can read its labels
            // without issuing a second GET.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ThreadObject>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ThreadObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Removes the specified thread from the TRASH label.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentOutOfRangeException"></exception>
        public RequestInformation ToPostRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash.UntrashRequestBuilder.UntrashRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // POST is sent with no content, and the action is expressed by the "/untrash" path
            // segment alone.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header the caller set in the configuration delegate.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash.UntrashRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash.UntrashRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL must already include the "/untrash" segment and the ids, since the path
            // parameters are discarded.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash.UntrashRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Removes the specified thread from the TRASH label.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class UntrashRequestBuilderPostQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// This shares the "alt" name with AltAsPostAltQueryParameterType, so set only one of
            /// the two.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// The obsolete string form of "$.xgafv". It conflicts with the typed property if both
            /// are set.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
#pragma warning disable CS1591
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>
            /// The typed "$.xgafv" parameter, sharing its name with Xgafv above.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class UntrashRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.Untrash.UntrashRequestBuilder.UntrashRequestBuilderPostQueryParameters>
        {
        }
    }
}
