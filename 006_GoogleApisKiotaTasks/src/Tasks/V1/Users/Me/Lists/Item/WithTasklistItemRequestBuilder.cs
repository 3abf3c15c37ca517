#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item {
    /// <summary>
    /// Builds and executes requests for operations under \tasks\v1\users\@me\lists\{tasklist}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WithTasklistItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithTasklistItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/users/@me/lists/{tasklist}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithTasklistItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/users/@me/lists/{tasklist}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0618
            // The DELETE request is built first so that query options and headers from the
            // configuration callback are applied before anything is sent.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // Every non-success status code maps to GoogleApiException through the "XXX" wildcard
            // key, so a 4XX or 5XX reply surfaces as that exception rather than as a null result.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // SendNoContentAsync reads no response body, so a successful delete completes with no
            // value; failures still throw through the error mapping.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Models.TaskList"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Tasks.Models.TaskList?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0618
            // Query options set through the callback are expanded into the URL template here,
            // before the request leaves the builder.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The single "XXX" entry covers all error status codes, so callers only need to catch
            // GoogleApiException for service-side failures.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The return type is nullable because the adapter can yield null when the response
            // carries no body; callers should check before using the TaskList.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Tasks.Models.TaskList>(requestInfo, global::Google.Apis.Kiota.Tasks.Models.TaskList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Models.TaskList"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Tasks.Models.TaskList?> PatchAsync(global::Google.Apis.Kiota.Tasks.Models.TaskList body, Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0618
            // The body is checked here as well as in ToPatchRequestInformation so the
            // ArgumentNullException is thrown before any request object is built.
            if(body == null) throw new ArgumentNullException(nameof(body));
#pragma warning restore CS0618
            // Building the request serializes the body as JSON using the adapter's serialization
            // writer factory.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            // Error responses to a PATCH are deserialized into GoogleApiException in the same way
            // as for GET and DELETE.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The service's reply is parsed back into a TaskList with the same factory used for
            // GET, so the returned object reflects the list after the partial update.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Tasks.Models.TaskList>(requestInfo, global::Google.Apis.Kiota.Tasks.Models.TaskList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Models.TaskList"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Tasks.Models.TaskList?> PutAsync(global::Google.Apis.Kiota.Tasks.Models.TaskList body, Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderPutQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0618
            // A null body is rejected immediately because a PUT without content cannot express a
            // replacement of the list.
            if(body == null) throw new ArgumentNullException(nameof(body));
#pragma warning restore CS0618
            // PUT and PATCH share the same URL and body type; only the HTTP method differs, so the
            // server decides whether fields are replaced or merged.
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            // Like the other operations, any 4XX or 5XX status is turned into GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The result may be null if the service returns no body, even on success.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Tasks.Models.TaskList>(requestInfo, global::Google.Apis.Kiota.Tasks.Models.TaskList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0618
            // The URL template and path parameters come from the builder, so the tasklist
            // identifier must already be present in PathParameters or set through a raw URL.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, so headers set by the caller take
            // precedence over the default.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an Accept value that the configuration already set unchanged instead
            // of overwriting it.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0618
            // GET uses the same template as the other verbs; only the method and the query
            // parameter class change.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configuration is applied first so that caller headers and query options are in place
            // before defaults are added.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header supplied by the caller.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Tasks.Models.TaskList body, Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0618
            // This public method can be called on its own, so it repeats the null check on the
            // body.
            if(body == null) throw new ArgumentNullException(nameof(body));
#pragma warning restore CS0618
            // The request starts from the shared template with the current path parameters, which
            // carry the tasklist identifier.
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            // Caller configuration is applied before defaults, so TryAdd below cannot override a
            // caller-supplied Accept header.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized last, after headers, and sets the content type to
            // application/json.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.Tasks.Models.TaskList body, Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderPutQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0618
            // Because this method can be used without PutAsync, it checks the body for null
            // independently.
            if(body == null) throw new ArgumentNullException(nameof(body));
#pragma warning restore CS0618
            // The request uses the PUT method on the same templated URL as the other operations on
            // this list.
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // The default Accept header is added only when the configuration has not already set
            // one.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // SetContentFromParsable needs the RequestAdapter in order to find a JSON serializer
            // for the TaskList body.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder WithUrl(string rawUrl)
        {
#pragma warning disable CS0618
            // The new builder is created from the raw URL alone, so path parameters and query
            // options held by this instance are not carried over; only the adapter is shared.
            return new global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Request configuration for the WithTasklistItemRequestBuilderDelete method.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithTasklistItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Request configuration for the WithTasklistItemRequestBuilderGet method.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithTasklistItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Request configuration for the WithTasklistItemRequestBuilderPatch method.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithTasklistItemRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderPatchQueryParameters>
        {
        }
        /// <summary>
        /// Request configuration for the WithTasklistItemRequestBuilderPut method.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithTasklistItemRequestBuilderPutRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item.WithTasklistItemRequestBuilder.WithTasklistItemRequestBuilderPutQueryParameters>
        {
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTasklistItemRequestBuilderDeleteQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
#pragma warning disable CS0618
            /// <summary>
            /// Data format for response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
#nullable disable
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
#nullable restore
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters. Overrides userIp if both are provided.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
#pragma warning restore CS1591
#pragma warning restore CS0618
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTasklistItemRequestBuilderGetQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
#pragma warning disable CS0618
            /// <summary>
            /// Data format for response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
#nullable disable
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
#nullable restore
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters. Overrides userIp if both are provided.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#pragma warning restore CS1591
#pragma warning restore CS0618
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTasklistItemRequestBuilderPatchQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
#pragma warning disable CS0618
            /// <summary>
            /// Data format for response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
#nullable disable
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
#nullable restore
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters. Overrides userIp if both are provided.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPatchXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PatchXgafvQueryParameterType? XgafvAsPatchXgafvQueryParameterType { get; set; }
#pragma warning restore CS1591
#pragma warning restore CS0618
        }
        /// <summary>
        /// The current user's task lists.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTasklistItemRequestBuilderPutQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
#pragma warning disable CS0618
            /// <summary>
            /// Data format for response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
#nullable disable
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
#nullable restore
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters. Overrides userIp if both are provided.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPutXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
#pragma warning restore CS1591
#pragma warning restore CS0618
        }
    }
}
#pragma warning restore CS0618
