#pragma warning disable CS0618
using Google.Apis.Kiota.Gmail.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item
{
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\settings\filters\{id}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class FiltersItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public FiltersItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/filters/{id}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public FiltersItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/filters/{id}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Deletes a filter.
        /// </summary>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder.FiltersItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS0618
            // Build the request first so that the URL template, the path parameters and any caller
            // options are fixed before the error mapping is attached and the request is sent.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // The "XXX" key is a catch-all for error statuses. Any 4XX or 5XX response is parsed
            // into a GoogleApiException and thrown, so callers never see a raw failed HTTP
            // response from this method.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // A successful delete has no body to read, so SendNoContentAsync is used and nothing
            // is deserialized. Cancellation goes through the token, and ConfigureAwait(false)
            // keeps the continuation off the caller's synchronization context.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Gets a filter.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.Filter"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Filter?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder.FiltersItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS0618
            // The request goes through ToGetRequestInformation, so GetAsync and any caller who
            // builds the request by hand get the same URL, headers and query options.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // This is the same catch-all mapping as DeleteAsync. An error body is read as a
            // GoogleApiException, not as a Filter, which keeps a failed call from coming back as a
            // half-filled Filter object.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The result is nullable because the adapter may return null when the response body is
            // empty. A non-null value is built through Filter.CreateFromDiscriminatorValue.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Filter>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Filter.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Deletes a filter.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder.FiltersItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS0618
            // PathParameters has to hold both "userId" and "id" for the template to expand. The
            // query part of the template only emits options the caller sets, so an untouched
            // configuration yields a bare URL.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Caller configuration runs before the Accept header is added. Because TryAdd does not
            // overwrite, a caller-set Accept header wins over the default.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves any existing Accept value in place. Replacing it with Add or an
            // indexer would override headers the caller chose in requestConfiguration.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
#pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Gets a filter.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder.FiltersItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS0618
            // This builds the same URL as the DELETE request, with only the method differing, so
            // both operations always address the same filter id.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure applies the caller's headers, options and query parameters. A null
            // configuration is allowed, and the request then keeps only the defaults set here.
            requestInfo.Configure(requestConfiguration);
            // The default is added only when the caller has not set one, for the same reason as in
            // the DELETE builder.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
#pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Returns a <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder"/>
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder takes rawUrl as is and ignores this instance's path parameters. Only
            // the request adapter is shared.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Request builder for DELETE https://gmail.googleapis.com/gmail/v1/users/{userId}/settings/filters/{id}
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class FiltersItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder.FiltersItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Request builder for GET https://gmail.googleapis.com/gmail/v1/users/{userId}/settings/filters/{id}
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class FiltersItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Filters.Item.FiltersItemRequestBuilder.FiltersItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Deletes a filter.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class FiltersItemRequestBuilderDeleteQueryParameters
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for response.
            /// [Default: json] [Enum: json, media, proto]
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// [Default: json] [Enum: json, media, proto]
            /// </summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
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
            /// [Default: true]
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
            /// [Enum: 1, 2]
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// V1 error format.
            /// [Enum: 1, 2]
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Gets a filter.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class FiltersItemRequestBuilderGetQueryParameters
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for response.
            /// [Default: json] [Enum: json, media, proto]
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// [Default: json] [Enum: json, media, proto]
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            /// [Default: true]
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
            /// [Enum: 1, 2]
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// V1 error format.
            /// [Enum: 1, 2]
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
    }
}
