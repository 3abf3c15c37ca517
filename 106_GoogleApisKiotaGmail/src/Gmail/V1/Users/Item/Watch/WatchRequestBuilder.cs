#pragma warning disable CS0618
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\watch
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WatchRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WatchRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/watch{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WatchRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/watch{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Set up or update a push notification watch on the given user mailbox.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.WatchResponse"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 500 status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.WatchResponse> PostAsync(global::Google.Apis.Kiota.Gmail.Models.WatchRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // A null body is rejected before any request is built or sent.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // "XXX" catches every error status, so any failing response is turned into the shared
            // GoogleApiException type, not only a 500.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context. The cancellation token is passed straight through to the adapter.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.WatchResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.WatchResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Set up or update a push notification watch on the given user mailbox.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.WatchRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>> requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The URL template and path parameters are taken as they are now. The userId must
            // already be in PathParameters from the users indexer.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Caller configuration runs before the Accept header is added. TryAdd does not
            // overwrite, so an Accept header the caller set wins over the default.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized here, when the request is built. Changes to the body object
            // after this call are not sent.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the adapter. The path parameters, and so the userId, are
            // dropped; the raw URL must already hold the full address and query.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Set up or update a push notification watch on the given user mailbox.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public class WatchRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>
        {
        }
        /// <summary>
        /// Set up or update a push notification watch on the given user mailbox.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WatchRequestBuilderPostQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("access_token")]
            public string AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("alt")]
            public string Alt { get; set; }
            /// <summary>Data format for response.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("callback")]
            public string Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("fields")]
            public string Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("key")]
            public string Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("oauth_token")]
            public string OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("quotaUser")]
            public string QuotaUser { get; set; }
            /// <summary>Upload protocol for media.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("upload_protocol")]
            public string UploadProtocol { get; set; }
            /// <summary>The type of upload.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("uploadType")]
            public string UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("%24%2Exgafv")]
            public string Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [Microsoft.Kiota.Abstractions.QueryParameterAttribute("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
    }
}
#pragma warning restore CS0618
