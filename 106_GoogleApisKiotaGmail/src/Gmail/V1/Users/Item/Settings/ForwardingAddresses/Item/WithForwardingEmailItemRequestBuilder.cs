#nullable enable
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item
{
    /// <summary>
    /// Builds and executes requests for operations under \users\{userId}\settings\forwardingAddresses\{forwardingEmail}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithForwardingEmailItemRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Builds and executes requests for operations under \users\{userId}\settings\forwardingAddresses\{forwardingEmail}
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithForwardingEmailItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/forwardingAddresses/{forwardingEmail}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Builds and executes requests for operations under \users\{userId}\settings\forwardingAddresses\{forwardingEmail}
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithForwardingEmailItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/forwardingAddresses/{forwardingEmail}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Deletes the specified forwarding address and revokes any verification that may have been required.
        /// <br/>
        /// To execute this method, the user must have full account access. Read more about mailbox scopes.
        /// </summary>
        /// <returns>A <see cref="global::System.Threading.Tasks.Task"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
		#pragma warning disable CS0618
        public async Task DeleteAsync(Action<RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder.WithForwardingEmailItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning restore CS0618
            // The request is built first so that the configuration delegate has already applied
            // headers, query options and middleware before the adapter sends it; building it
            // separately also lets ToDeleteRequestInformation be used on its own to inspect the
            // request.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // "XXX" is a catch-all key, so any error status from the service is deserialized as
            // GoogleApiException and thrown, instead of being matched by a specific status code.
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // SendNoContentAsync reads no response body, so a successful delete only completes the
            // task; failures surface as the mapped exception, and cancellation follows the given
            // token.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets the specified forwarding address.
        /// <br/>
        /// Read more about mailbox scopes.
        /// </summary>
        /// <returns>A <see cref="ForwardingAddress"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
		#pragma warning disable CS0618
        public async Task<ForwardingAddress?> GetAsync(Action<RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder.WithForwardingEmailItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning restore CS0618
            // The request is built through ToGetRequestInformation so that the sent request and
            // the one a caller can inspect are always the same.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Every non-success status maps through the single "XXX" entry to GoogleApiException,
            // so callers catch one exception type whatever the code.
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The result is nullable because the adapter may return null when the response has no
            // body to parse into a ForwardingAddress.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ForwardingAddress>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ForwardingAddress.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Deletes the specified forwarding address and revokes any verification that may have been required.
        /// <br/>
        /// To execute this method, the user must have full account access. Read more about mailbox scopes.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder.WithForwardingEmailItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
            // UrlTemplate and PathParameters come from the constructor, so userId and
            // forwardingEmail must already be set there; query options left null are not written
            // into the template's optional query part.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, so a header the caller sets here
            // takes precedence over the default.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an Accept value already supplied through the configuration untouched,
            // and adds JSON only when none is present.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets the specified forwarding address.
        /// <br/>
        /// Read more about mailbox scopes.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder.WithForwardingEmailItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // Same template and path values as the delete request; only the HTTP method differs.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Caller configuration is applied first, so the TryAdd below cannot overwrite a
            // caller-supplied Accept header.
            requestInfo.Configure(requestConfiguration);
            // JSON is requested because the response is parsed as a ForwardingAddress by the JSON
            // parse node.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a new builder bound to the given raw URL with the same adapter; the template's
        /// path and query values are then taken from that URL instead of from path parameters.
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder WithUrl(string rawUrl)
        {
            // A new instance is created so the current builder's path parameters are left
            // unchanged.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithForwardingEmailItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder.WithForwardingEmailItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithForwardingEmailItemRequestBuilderGetRequestConfiguration : RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.WithForwardingEmailItemRequestBuilder.WithForwardingEmailItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Deletes the specified forwarding address and revokes any verification that may have been required.
        /// <br/>
        /// To execute this method, the user must have full account access. Read more about mailbox scopes.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithForwardingEmailItemRequestBuilderDeleteQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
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
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Gets the specified forwarding address.
        /// <br/>
        /// Read more about mailbox scopes.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithForwardingEmailItemRequestBuilderGetQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.ForwardingAddresses.Item.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
    }
}
