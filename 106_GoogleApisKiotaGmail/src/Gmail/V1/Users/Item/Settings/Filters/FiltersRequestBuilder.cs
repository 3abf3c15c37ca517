#nullable enable
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item;
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters
{
    /// <summary>
    /// Builds and executes requests for operations under \users\{userId}\settings\filters
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class FiltersRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.settings.filters.item collection
        /// </summary>
        /// <param name="position">Unique position identifier</param>
        /// <returns>A <see cref="Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder this[string position]
        {
            // Each access builds a new item builder; nothing is cached, so reading the indexer
            // twice gives two separate objects.
            get
            {
                // The path values are copied so that adding "id" for one filter does not change
                // this builder's own parameters or any other item builder made from it.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Add throws if "id" is already among the copied path values, so this builder's
                // parameters must not already hold that key.
                urlTplParams.Add("id", position);
                // The child builder receives the same request adapter, so it shares serialization,
                // authentication and base URL with this one.
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Builds and executes requests for operations under \users\{userId}\settings\filters
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public FiltersRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/filters{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Builds and executes requests for operations under \users\{userId}\settings\filters
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public FiltersRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/filters{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists the message filters of a Gmail user.
        /// <br/>
        /// Read more about mailbox scopes.
        /// </summary>
        /// <returns>A <see cref="ListFiltersResponse"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
		#pragma warning disable CS0618
        public async Task<ListFiltersResponse?> GetAsync(Action<RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.FiltersRequestBuilder.FiltersRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning restore CS0618
            // Building the request separately keeps the sent GET identical to what
            // ToGetRequestInformation returns for the same configuration.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key matches any error status, so every failure response is parsed as
            // GoogleApiException and thrown.
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // ListFiltersResponse is parsed from the JSON body; the result may be null when the
            // response carries no body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ListFiltersResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ListFiltersResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a filter.
        /// <br/>
        /// To execute this method, the user must have full account access. Read more about mailbox scopes.
        /// </summary>
        /// <returns>A <see cref="Filter"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="body"/> is null.</exception>
		#pragma warning disable CS0618
        public async Task<Filter?> PostAsync(Filter body, Action<RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.FiltersRequestBuilder.FiltersRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning restore CS0618
            // The null check runs before building the request so the caller gets
            // ArgumentNullException naming body rather than a failure later inside serialization.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // ToPostRequestInformation checks body again, so it also stays guarded when called
            // directly instead of through this method.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // All error statuses map to GoogleApiException through the single catch-all key.
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The created filter is read back from the response as a Filter; it may be null if the
            // service returns no body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Filter>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Filter.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists the message filters of a Gmail user.
        /// <br/>
        /// Read more about mailbox scopes.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.FiltersRequestBuilder.FiltersRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // UrlTemplate and PathParameters come from the constructor, so userId must already be
            // set; unset query options are left out of the URL.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configuration is applied before the default Accept header, so a caller's header is
            // kept.
            requestInfo.Configure(requestConfiguration);
            // TryAdd adds JSON only when the caller has not already supplied an Accept value.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Creates a filter.
        /// <br/>
        /// To execute this method, the user must have full account access. Read more about mailbox scopes.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="body"/> is null.</exception>
        public RequestInformation ToPostRequestInformation(Filter body, Action<RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.FiltersRequestBuilder.FiltersRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // Checked here too because this method is public and can be called without going
            // through PostAsync.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // Both list and create use the same collection URL; only the HTTP method tells them
            // apart.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configure runs before the body is set, so the body and its content type below are
            // fixed by this method, not by the caller's options.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header the caller already set through the configuration.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The filter is serialized to JSON through the adapter's serialization writer factory,
            // which also sets the request's content type to application/json.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a new builder bound to the given raw URL with the same adapter, leaving this
        /// builder's path parameters unchanged.
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.FiltersRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL replaces the template's path values, so no userId lookup takes place for
            // the new builder.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.FiltersRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class FiltersRequestBuilderGetRequestConfiguration : RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.FiltersRequestBuilder.FiltersRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class FiltersRequestBuilderPostRequestConfiguration : RequestConfiguration<Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.FiltersRequestBuilder.FiltersRequestBuilderPostQueryParameters>
        {
        }
        /// <summary>
        /// Lists the message filters of a Gmail user.
        /// <br/>
        /// Read more about mailbox scopes.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class FiltersRequestBuilderGetQueryParameters 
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
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Creates a filter.
        /// <br/>
        /// To execute this method, the user must have full account access. Read more about mailbox scopes.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class FiltersRequestBuilderPostQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
    }
}
