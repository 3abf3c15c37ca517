using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\messages\batchDelete
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class BatchDeleteRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public BatchDeleteRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/messages/batchDelete{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public BatchDeleteRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/messages/batchDelete{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Batch delete messages. Recommended for removing a large batch of messages. Operates on up to 1,000 messages per request.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public async Task PostAsync(global::Google.Apis.Kiota.Gmail.Models.BatchDeleteMessagesRequest body, Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder.BatchDeleteRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#nullable restore
#else
        public async Task PostAsync(global::Google.Apis.Kiota.Gmail.Models.BatchDeleteMessagesRequest body, Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder.BatchDeleteRequestBuilderPostQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#endif
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Batch delete messages. Recommended for removing a large batch of messages. Operates on up to 1,000 messages per request.
        /// </summary>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.BatchDeleteMessagesRequest body, Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder.BatchDeleteRequestBuilderPostQueryParameters>>? requestConfiguration = default)
#nullable restore
#else
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.BatchDeleteMessagesRequest body, Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder.BatchDeleteRequestBuilderPostQueryParameters>> requestConfiguration = default)
#endif
        {
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder WithUrl(string rawUrl) {
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Batch delete messages. Recommended for removing a large batch of messages. Operates on up to 1,000 messages per request.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class BatchDeleteRequestBuilderPostQueryParameters 
        {
#nullable enable
            /// <summary>OAuth access token.</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("access_token")]
            public string? AccessToken { get; set; }
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("alt")]
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("callback")]
            public string? Callback { get; set; }
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("uploadType")]
            public string? UploadType { get; set; }
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class BatchDeleteRequestBuilderPostRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder.BatchDeleteRequestBuilderPostQueryParameters>
        {
        }
    }
}
