#pragma warning disable CS0618
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item;
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses {
    /// <summary>
    /// Builds and executes requests for operations under \users\{userId}\settings\forwardingAddresses
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class ForwardingAddressesRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.users.item.settings.forwardingAddresses.item collection
        /// </summary>
        /// <param name="position">Unique item identifier</param>
        /// <returns>A <see cref="WithForwardingEmailItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder this[string position] {
            get {
                // The indexer copies PathParameters rather than adding to them, so each item
                // builder gets its own dictionary and this builder's parameters stay unchanged.
                // Reusing one collection builder for several addresses therefore works without one
                // address leaking into another.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Dictionary.Add throws ArgumentException if "forwardingEmail" is already a key in
                // the copied parameters. The value fills the {forwardingEmail} segment of the item
                // builder's URL template.
                urlTplParams.Add("forwardingEmail", position);
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ForwardingAddressesRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/forwardingAddresses{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ForwardingAddressesRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/forwardingAddresses{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Lists the forwarding addresses for the specified account.
        /// </summary>
        /// <returns>A <see cref="ListForwardingAddressesResponse"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<ListForwardingAddressesResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder.ForwardingAddressesRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The GET request is built the same way as by the public ToGetRequestInformation.
            // Inspecting that request therefore shows exactly what is sent here.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Any error status is thrown as GoogleApiException, while an empty success body yields
            // null rather than an empty list.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // ConfigureAwait(false) keeps the continuation off the caller's context. Cancellation
            // through cancellationToken aborts the send.
            return await this.RequestAdapter.SendAsync<ListForwardingAddressesResponse>(requestInfo, ListForwardingAddressesResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a forwarding address. If ownership verification is required, a message will be sent to the recipient and the resource's verification status will be set to `pending`; otherwise, the resource will be created with verification status `accepted`. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="ForwardingAddress"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<ForwardingAddress?> PostAsync(ForwardingAddress body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder.ForwardingAddressesRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // A null body is rejected up front, so no POST without content can be sent.
            // ToPostRequestInformation checks again for callers that use it directly.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // "XXX" maps every error status without its own entry to GoogleApiException. For
            // example, a 403 returned to a client lacking the required authority is thrown, not
            // returned as null.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The result is the created ForwardingAddress as the service returns it. Its
            // verification status tells whether ownership is still pending.
            return await this.RequestAdapter.SendAsync<ForwardingAddress>(requestInfo, ForwardingAddress.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists the forwarding addresses for the specified account.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder.ForwardingAddressesRequestBuilderGetQueryParameters>>? requestConfiguration = default) {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Caller options are applied first. Null query values are skipped when the template is
            // expanded.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an Accept header from the caller in place.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Creates a forwarding address. If ownership verification is required, a message will be sent to the recipient and the resource's verification status will be set to `pending`; otherwise, the resource will be created with verification status `accepted`. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(ForwardingAddress body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder.ForwardingAddressesRequestBuilderPostQueryParameters>>? requestConfiguration = default) {
            // This repeats the null check from PostAsync so that direct callers get an
            // ArgumentNullException rather than a failure inside serialization.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // POST goes to the collection URL, not the item URL, because the service assigns the
            // new address's resource.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configuration is applied before the defaults, so caller headers take precedence over
            // the Accept header added next.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is written as JSON through the adapter's serializer factory. Content-Type
            // is set to application/json.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public ForwardingAddressesRequestBuilder WithUrl(string rawUrl) {
            // Only the raw URL is kept. The userId parameter and the template's query options from
            // this builder are dropped.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists the forwarding addresses for the specified account.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ForwardingAddressesRequestBuilderGetQueryParameters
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
        public partial class ForwardingAddressesRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder.ForwardingAddressesRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Creates a forwarding address. If ownership verification is required, a message will be sent to the recipient and the resource's verification status will be set to `pending`; otherwise, the resource will be created with verification status `accepted`. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ForwardingAddressesRequestBuilderPostQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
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
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ForwardingAddressesRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.ForwardingAddressesRequestBuilder.ForwardingAddressesRequestBuilderPostQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
