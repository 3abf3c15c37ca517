namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.SmimeInfo.Item.SetDefault {
    using Google.Apis.Kiota.Models;
    using Microsoft.Kiota.Abstractions;
    using Microsoft.Kiota.Abstractions.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\settings\sendAs\{sendAsEmail}\smimeInfo\{id}\setDefault
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class SetDefaultRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="SetDefaultRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SetDefaultRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs/{sendAsEmail}/smimeInfo/{id}/setDefault{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="SetDefaultRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SetDefaultRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs/{sendAsEmail}/smimeInfo/{id}/setDefault{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Sets the default S/MIME config for the specified send-as alias.
        /// </summary>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <exception cref="GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task PostAsync(Action<RequestConfiguration<SetDefaultRequestBuilderPostQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built the same way as through ToPostRequestInformation, so direct
            // callers and this method send an identical POST.
            var requestInfo = ToPostRequestInformation(requestConfiguration);
            // Any error status becomes GoogleApiException, so setting an unknown or invalid config
            // as default throws.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // No response body is read, so success is known only from the task completing without
            // an exception.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Sets the default S/MIME config for the specified send-as alias.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(Action<RequestConfiguration<SetDefaultRequestBuilderPostQueryParameters>> requestConfiguration = default)
        {
            // This POST carries no body; the target config is chosen only by the "id" and the
            // other path parameters inherited from the item builder.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Caller configuration is applied before the default Accept header, so caller values
            // are in place first.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header the caller already set, and JSON is asked for only so
            // that error bodies can be parsed.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a <see cref="SetDefaultRequestBuilder"/>
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="SetDefaultRequestBuilder"/></returns>
        public SetDefaultRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder uses the raw URL as given and drops this builder's path parameters,
            // so the URL must already name the config and end in setDefault.
            return new SetDefaultRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Sets the default S/MIME config for the specified send-as alias.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class SetDefaultRequestBuilderPostQueryParameters 
        {
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            public string Xgafv { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
#nullable restore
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
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class SetDefaultRequestBuilderPostRequestConfiguration : RequestConfiguration<SetDefaultRequestBuilderPostQueryParameters>
        {
        }
    }
}
