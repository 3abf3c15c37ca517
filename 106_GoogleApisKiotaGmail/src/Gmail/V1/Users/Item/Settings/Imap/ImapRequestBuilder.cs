#pragma warning disable CS0618
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap {
    /// <summary>
    /// Builds and executes requests for operations under \users\{userId}\settings\imap
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class ImapRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ImapRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/imap{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ImapRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/imap{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Gets IMAP settings.
        /// </summary>
        /// <returns>A <see cref="ImapSettings"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<ImapSettings?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder.ImapRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key is the Kiota catch-all for error statuses. Any 4xx or 5xx response
            // without a more specific entry is deserialized as GoogleApiException and thrown from
            // SendAsync instead of being returned.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // SendAsync returns null when the response has no body. ConfigureAwait(false) avoids
            // resuming on the caller's synchronization context, so a caller that blocks on the
            // task cannot deadlock here.
            return await this.RequestAdapter.SendAsync<ImapSettings>(requestInfo, ImapSettings.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates IMAP settings.
        /// </summary>
        /// <returns>A <see cref="ImapSettings"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<ImapSettings?> PutAsync(ImapSettings body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder.ImapRequestBuilderPutQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The body is rejected before any request is built, so a null never reaches
            // serialization. ToPutRequestInformation repeats this check because it is public and
            // can be called on its own.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            // Same catch-all mapping as GetAsync. A failed update surfaces as GoogleApiException,
            // not as a null result.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The response is parsed as ImapSettings, which is the settings as stored after the
            // update.
            return await this.RequestAdapter.SendAsync<ImapSettings>(requestInfo, ImapSettings.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets IMAP settings.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder.ImapRequestBuilderGetQueryParameters>>? requestConfiguration = default) {
            // The template's %24%2Exgafv is the percent-encoded query name, and it must match the
            // QueryParameter attribute text exactly for the value to be expanded.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, so headers and query parameters
            // supplied by the caller are applied first. Query parameter values that are null are
            // left out of the expanded URL.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header the caller already set through requestConfiguration.
            // JSON is requested only when none was given.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates IMAP settings.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPutRequestInformation(ImapSettings body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder.ImapRequestBuilderPutQueryParameters>>? requestConfiguration = default) {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The request uses the same URL template and path parameters as GET. Only the method
            // and the body differ.
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
            // Caller configuration is applied before the default headers and the body, so the
            // defaults never overwrite caller headers.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized with the adapter's JSON serializer, and Content-Type is set
            // to application/json. This must come after Configure so a caller cannot be left with
            // a request that has no content.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public ImapRequestBuilder WithUrl(string rawUrl) {
            // The new builder keeps only the raw URL. The userId path parameter and any query
            // options are not carried over, so the URL must already be complete.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Gets IMAP settings.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ImapRequestBuilderGetQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Upload type. Must be "resumable" or "multipart".</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ImapRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder.ImapRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Updates IMAP settings.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ImapRequestBuilderPutQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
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
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Upload type. Must be "resumable" or "multipart".</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPutXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ImapRequestBuilderPutRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Imap.ImapRequestBuilder.ImapRequestBuilderPutQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
