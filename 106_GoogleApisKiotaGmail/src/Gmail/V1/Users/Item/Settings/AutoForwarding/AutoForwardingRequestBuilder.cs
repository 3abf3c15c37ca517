using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding
{
    /// <summary>
    /// Builds and executes requests for operations under \users\{userId}\settings\autoForwarding
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AutoForwardingRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AutoForwardingRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/autoForwarding{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AutoForwardingRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/autoForwarding{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Gets the user's current auto-forwarding setting.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.AutoForwarding?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder.AutoForwardingRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built by the same public method callers can use on their own, so a
            // request sent here and one inspected through ToGetRequestInformation always carry the
            // same URL, query options and headers.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key is a catch-all that matches every 4xx and 5xx status, so each error
            // body is parsed as a GoogleApiException and thrown. Adding a specific key such as
            // "404" would take priority over this entry for that one status only.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // SendAsync turns a success body into an AutoForwarding through its
            // CreateFromDiscriminatorValue factory, and the return type is nullable because a
            // response with no body gives null instead of throwing. An error status never gets
            // here as a value: it is raised as the mapped exception.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.AutoForwarding>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.AutoForwarding.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates the auto-forwarding setting for the specified account. A verified forwarding address must be specified when auto-forwarding is enabled.  This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.AutoForwarding?> PutAsync(global::Google.Apis.Kiota.Gmail.Models.AutoForwarding body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder.AutoForwardingRequestBuilderPutQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The null check comes before any request is built, so a missing body fails at once
            // with an ArgumentNullException and no network call is made. ToPutRequestInformation
            // repeats the check because it is public and can be called on its own.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The body is serialized into the request content at this step, so changes made to the
            // body object after this line do not reach the request that is sent.
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            // The map is the same catch-all as for GET. A rejected update, for example enabling
            // forwarding to an unverified address, comes back as a thrown GoogleApiException and
            // never as a null result.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The PUT response is parsed as an AutoForwarding, the setting as the service stored
            // it, and it may differ from the body that was sent.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.AutoForwarding>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.AutoForwarding.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets the user's current auto-forwarding setting.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder.AutoForwardingRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // UrlTemplate and PathParameters come from the base class. Path values such as userId
            // are filled into the template only when the URL is resolved, so a missing userId
            // shows up then and not here.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure runs the caller's delegate against a fresh configuration and copies its
            // headers, options and query parameters onto the request. A query property left null
            // is dropped from the URL, because every name in the template ends with * and only
            // values that are present are expanded.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an Accept header already set by the caller's configuration in place,
            // so a caller can override it. That only works because Configure runs first.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates the auto-forwarding setting for the specified account. A verified forwarding address must be specified when auto-forwarding is enabled.  This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.Gmail.Models.AutoForwarding body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder.AutoForwardingRequestBuilderPutQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // PUT goes to the same URL template as GET. Only the method and the body differ, so
            // the two share path parameters and query options.
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // As in the GET builder, this runs after Configure so that a caller-supplied Accept
            // header wins.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The adapter's serialization writer factory turns the body into JSON and also sets
            // the Content-Type header. A body type with no JSON writer registered fails here,
            // before anything is sent.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns><see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public AutoForwardingRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder is tied only to rawUrl and the shared adapter, and this builder's
            // path parameters are not carried over. The raw URL is used as it is, so the query
            // properties set through a configuration delegate later have no effect on it.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Gets the user's current auto-forwarding setting.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class AutoForwardingRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>
            /// Data format for the response.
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
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class AutoForwardingRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder.AutoForwardingRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Updates the auto-forwarding setting for the specified account. A verified forwarding address must be specified when auto-forwarding is enabled.
        ///  This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class AutoForwardingRequestBuilderPutQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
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
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPutXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class AutoForwardingRequestBuilderPutRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.AutoForwarding.AutoForwardingRequestBuilder.AutoForwardingRequestBuilderPutQueryParameters>
        {
        }
    }
}
