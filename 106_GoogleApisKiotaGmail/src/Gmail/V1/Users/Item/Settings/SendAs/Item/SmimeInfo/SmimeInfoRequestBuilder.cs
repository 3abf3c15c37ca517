namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.SmimeInfo {
    using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.SmimeInfo.Item;
    using Google.Apis.Kiota.Gmail.Models;
    using Microsoft.Kiota.Abstractions;
    using Microsoft.Kiota.Abstractions.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\settings\sendAs\{sendAsEmail}\smimeInfo
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class SmimeInfoRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Gmail.gmail.v1.users.settings.sendAs.smimeInfo.item collection
        /// </summary>
        /// <param name="position">Unique (per email address) ID of the SmimeInfo.</param>
        /// <returns>A <see cref="SmimeInfoItemRequestBuilder"/></returns>
        public SmimeInfoItemRequestBuilder this[string position] { 
            // The indexer always returns a new builder and never mutates this one, so one parent
            // builder can hand out several item builders safely.
            get {
                // The path parameters are copied into a new dictionary first, so adding "id" here
                // does not leak into this builder's own PathParameters or into sibling item
                // builders.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Dictionary.Add throws if "id" is already present, so a builder whose path
                // parameters already carry an "id" cannot be indexed again; a null position is
                // stored as is and only fails when the URL template is expanded.
                urlTplParams.Add("id", position);
                // The item builder shares the same request adapter, so authentication, base URL
                // and serialization settings carry over to the item request unchanged.
                return new SmimeInfoItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="SmimeInfoRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SmimeInfoRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs/{sendAsEmail}/smimeInfo{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="SmimeInfoRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SmimeInfoRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs/{sendAsEmail}/smimeInfo{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists S/MIME configs for the specified send-as alias.
        /// </summary>
        /// <returns>A <see cref="ListSmimeInfoResponse"/></returns>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<ListSmimeInfoResponse> GetAsync(Action<RequestConfiguration<SmimeInfoRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built by the same method callers can use directly, so a request sent
            // here and one built with ToGetRequestInformation are always identical.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // "XXX" is the Kiota wildcard for any 4XX or 5XX status, so every failure status is
            // parsed into GoogleApiException and thrown instead of being read as a list response.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context, so a
            // caller blocking on this task from a UI or legacy ASP.NET thread does not deadlock.
            return await RequestAdapter.SendAsync<Google.Apis.Kiota.Gmail.Models.ListSmimeInfoResponse>(requestInfo, Google.Apis.Kiota.Gmail.Models.ListSmimeInfoResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Insert (upload) the given S/MIME config for the specified send-as alias. Note that pkcs12 format is required for the key.
        /// </summary>
        /// <returns>A <see cref="SmimeInfo"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<SmimeInfo> PostAsync(SmimeInfo body, Action<RequestConfiguration<SmimeInfoRequestBuilderPostQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The null check runs before any request is built, so a missing body fails at once
            // with ArgumentNullException and never reaches the adapter or the network.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // ToPostRequestInformation repeats the null check because it is public and can be
            // called on its own, so both entry points reject a null body.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Any error status is mapped to GoogleApiException, so an upload the service rejects
            // surfaces as that exception and not as a half-filled SmimeInfo.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The returned SmimeInfo is parsed from the response, not the body sent, so
            // server-assigned fields such as the ID come from this value and the input object is
            // not updated.
            return await RequestAdapter.SendAsync<Google.Apis.Kiota.Gmail.Models.SmimeInfo>(requestInfo, Google.Apis.Kiota.Gmail.Models.SmimeInfo.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists S/MIME configs for the specified send-as alias.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<SmimeInfoRequestBuilderGetQueryParameters>> requestConfiguration = default)
        {
            // The URL template is expanded later from PathParameters, so userId, sendAsEmail and
            // baseurl must already be present or the resulting URL will be incomplete.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, so query parameters, headers and
            // options set by the caller are applied first.
            requestInfo.Configure(requestConfiguration);
            // TryAdd does not overwrite, so an Accept header set by the caller's configuration
            // wins over the JSON default.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Insert (upload) the given S/MIME config for the specified send-as alias. Note that pkcs12 format is required for the key.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(SmimeInfo body, Action<RequestConfiguration<SmimeInfoRequestBuilderPostQueryParameters>> requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // This request is built from the same template and parameters as the list call; only
            // the method and the body differ.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Caller configuration is applied before the content is set, so the JSON body and its
            // content type are written after any caller changes.
            requestInfo.Configure(requestConfiguration);
            // As in the GET path, TryAdd leaves an Accept value set by the caller in place.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized through the adapter's serializer for "application/json",
            // which also sets the Content-Type header, so the adapter must have a JSON
            // serialization writer registered.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a <see cref="SmimeInfoRequestBuilder"/>
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="SmimeInfoRequestBuilder"/></returns>
        public SmimeInfoRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL is used as it stands, so path parameters and the template of this
            // builder no longer apply; the raw URL must already hold every segment and query
            // value.
            return new SmimeInfoRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists S/MIME configs for the specified send-as alias.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class SmimeInfoRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            public string Xgafv { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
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
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
        public class SmimeInfoRequestBuilderGetRequestConfiguration : RequestConfiguration<SmimeInfoRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Insert (upload) the given S/MIME config for the specified send-as alias. Note that pkcs12 format is required for the key.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class SmimeInfoRequestBuilderPostQueryParameters 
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
        public class SmimeInfoRequestBuilderPostRequestConfiguration : RequestConfiguration<SmimeInfoRequestBuilderPostQueryParameters>
        {
        }
    }
}
