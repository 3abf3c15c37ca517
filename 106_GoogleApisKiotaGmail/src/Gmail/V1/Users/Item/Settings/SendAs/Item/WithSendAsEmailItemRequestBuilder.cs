using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.SmimeInfo;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify;
using Google.Apis.Kiota.Gmail.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item
{
    /// <summary>
    /// Builds and executes requests for operations under \Gmail\v1\users\{userId}\settings\sendAs\{sendAsEmail}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithSendAsEmailItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The smimeInfo property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.SmimeInfo.SmimeInfoRequestBuilder SmimeInfo
        {
            // Each read builds a new builder from this builder's PathParameters, so the S/MIME
            // requests go to this same userId and sendAsEmail.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.SmimeInfo.SmimeInfoRequestBuilder(PathParameters, RequestAdapter);
        }

        /// <summary>The verify property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder Verify
        {
            // Each read builds a new builder from this builder's PathParameters, so the verify
            // request goes to the same userId and sendAsEmail as this builder.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder(PathParameters, RequestAdapter);
        }

        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithSendAsEmailItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs/{sendAsEmail}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }

        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithSendAsEmailItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs/{sendAsEmail}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }

        /// <summary>
        /// Deletes the specified send-as alias. Revokes any verification that may have been required. Deletes the specified send-as alias. Revokes any verification that may have been required for using it. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="Task"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Exception">When receiving a 4XX or 5XX status code</exception>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            #pragma warning disable CS0612 // Type or member is obsolete
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            #pragma warning restore CS0612 // Type or member is obsolete
            // The "XXX" key matches any 4XX or 5XX status, so every error response is parsed as a
            // GoogleApiException and thrown. No per-status entries exist, so all failures surface
            // as that one type.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // SendNoContentAsync does not deserialize a response body, so a successful delete
            // gives the caller nothing back. An error status still throws through the error
            // mapping.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the specified send-as alias. Fails with an HTTP 404 error if the specified address is not a member of the collection. Gets the specified send-as alias. Fails with an HTTP 404 error if the specified address is not a member of the collection.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.SendAs"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Exception">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.SendAs?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            #pragma warning disable CS0612 // Type or member is obsolete
            // Built through the public ToGetRequestInformation so that direct and built requests
            // match. The caller's query parameters and headers are applied there.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            #pragma warning restore CS0612 // Type or member is obsolete
            // The "XXX" key catches every 4XX and 5XX status and turns it into a
            // GoogleApiException. That includes the 404 the service returns when the address is
            // not an alias of the account.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The result is nullable, so callers must handle null when the response carries no
            // body. A non-null result is parsed through SendAs.CreateFromDiscriminatorValue.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.SendAs>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.SendAs.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates a send-as alias. If a signature is provided, Gmail will sanitize the HTML before saving it; if a signature is not provided, Gmail will leave the signature unchanged. Addresses other than the primary address for the account can only be updated by service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.SendAs"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.ArgumentNullException">When <paramref name="body"/> is null</exception>
        /// <exception cref="global::System.Exception">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.SendAs?> PatchAsync(global::Google.Apis.Kiota.Gmail.Models.SendAs body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // A null body is rejected here, before any request is built or any network call is
            // made.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            #pragma warning disable CS0612 // Type or member is obsolete
            // The body is serialized inside ToPatchRequestInformation, so serialization errors
            // surface before the request is sent.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            #pragma warning restore CS0612 // Type or member is obsolete
            // The "XXX" key maps every 4XX or 5XX status to a GoogleApiException. This includes
            // refusals when the caller lacks the authority to update a non-primary address.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // Returns the alias as the service sends it back after the partial update. Fields the
            // service changes, such as a sanitized signature, appear here and not in the body the
            // caller sent.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.SendAs>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.SendAs.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates a send-as alias. If a signature is provided, Gmail will sanitize the HTML before saving it; if a signature is not provided, Gmail will leave the signature unchanged. Addresses other than the primary address for the account can only be updated by service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.SendAs"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.ArgumentNullException">When <paramref name="body"/> is null</exception>
        /// <exception cref="global::System.Exception">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.SendAs?> PutAsync(global::Google.Apis.Kiota.Gmail.Models.SendAs body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPutQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // A null body is rejected before any request is built.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            #pragma warning disable CS0612 // Type or member is obsolete
            // The body is serialized inside ToPutRequestInformation, the same way as for PATCH.
            // Only the HTTP method differs.
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            #pragma warning restore CS0612 // Type or member is obsolete
            // The "XXX" key maps any 4XX or 5XX status to a GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // Returns the alias as the service stores it after the full update. The result may be
            // null if the response has no body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.SendAs>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.SendAs.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes the specified send-as alias. Revokes any verification that may have been required. Deletes the specified send-as alias. Revokes any verification that may have been required for using it. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
            // The URL template expands userId and sendAsEmail from PathParameters. If either is
            // missing, the built URL will not name this alias.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, so headers and query parameters
            // from the caller are already in place.
            requestInfo.Configure(requestConfiguration);
            // TryAdd does not replace an existing value, so an Accept header set by the caller in
            // requestConfiguration is kept.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // DELETE carries no body, so no content is set on this request.
            return requestInfo;
        }

        /// <summary>
        /// Gets the specified send-as alias. Fails with an HTTP 404 error if the specified address is not a member of the collection. Gets the specified send-as alias. Fails with an HTTP 404 error if the specified address is not a member of the collection.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // GET uses the same URL template and path parameters as the other operations on this
            // alias.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // The caller's query parameters, such as fields for a partial response, are applied
            // here.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header the caller already set in requestConfiguration.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }

        /// <summary>
        /// Updates a send-as alias. If a signature is provided, Gmail will sanitize the HTML before saving it; if a signature is not provided, Gmail will leave the signature unchanged. Addresses other than the primary address for the account can only be updated by service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Gmail.Models.SendAs body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default)
        {
            // This method is public and can be called without PatchAsync, so it checks for a null
            // body on its own.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // PATCH sends only the fields set on the body, so unset properties of the stored alias
            // are left unchanged by the service.
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            // Configure runs before the headers and content are set, so the caller's options come
            // first.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps a caller-supplied Accept header.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized as JSON using the serializer registered with RequestAdapter
            // for "application/json". That content type must have a serializer registered, or this
            // step fails.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            // The returned request already holds the serialized body, so changes made to body
            // after this point are not sent.
            return requestInfo;
        }

        /// <summary>
        /// Updates a send-as alias. If a signature is provided, Gmail will sanitize the HTML before saving it; if a signature is not provided, Gmail will leave the signature unchanged. Addresses other than the primary address for the account can only be updated by service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.Gmail.Models.SendAs body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPutQueryParameters>>? requestConfiguration = default)
        {
            // This method is public and can be called without PutAsync, so it checks for a null
            // body on its own.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // PUT sends the whole alias, as opposed to the partial update done by PATCH.
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
            // Caller options are applied before the headers and content are set.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps a caller-supplied Accept header.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // Serialized as JSON through the adapter's registered serializer, in the same way as
            // for PATCH.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            // Later edits to body do not change this request, because the content is already
            // serialized.
            return requestInfo;
        }

        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder uses rawUrl as given, so this builder's userId, sendAsEmail and
            // query values are not carried over.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder(rawUrl, RequestAdapter);
        }

        /// <summary>
        /// Deletes the specified send-as alias. Revokes any verification that may have been required. Deletes the specified send-as alias. Revokes any verification that may have been required for using it. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithSendAsEmailItemRequestBuilderDeleteQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// Data format for response.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderDeleteQueryParameters.AltAsDeleteAltQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// The string Alt and this typed property both write the "alt" query parameter, so set
            /// only one of them.
            /// </summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
#pragma warning restore CS1591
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
            /// <summary>Upload type. Must be "resumable" to create a resumable upload session, "media" or "multipart" for single-request uploads, and "multipart" for single-request uploads including metadata. "media" and "multipart" uploads must have 0 resumable chunks or will default to resumable.</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderDeleteQueryParameters.XgafvAsDeleteXgafvQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// The name is the percent-encoded form used in the URL template. Both this property
            /// and the string Xgafv write the same parameter, so set only one.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
#pragma warning restore CS1591
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithSendAsEmailItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Gets the specified send-as alias. Fails with an HTTP 404 error if the specified address is not a member of the collection. Gets the specified send-as alias. Fails with an HTTP 404 error if the specified address is not a member of the collection.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithSendAsEmailItemRequestBuilderGetQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// Data format for response.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderGetQueryParameters.AltAsGetAltQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// Shares the "alt" query name with the string Alt property, so set only one of them.
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
#pragma warning restore CS1591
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
            /// <summary>Upload type. Must be "resumable" to create a resumable upload session, "media" or "multipart" for single-request uploads, and "multipart" for single-request uploads including metadata. "media" and "multipart" uploads must have 0 resumable chunks or will default to resumable.</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderGetQueryParameters.XgafvAsGetXgafvQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// The percent-encoded name matches the URL template. This property shares the
            /// parameter with the string Xgafv, so set only one.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#pragma warning restore CS1591
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithSendAsEmailItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Updates a send-as alias. If a signature is provided, Gmail will sanitize the HTML before saving it; if a signature is not provided, Gmail will leave the signature unchanged. Addresses other than the primary address for the account can only be updated by service account clients that have been delegated domain-wide authority.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithSendAsEmailItemRequestBuilderPatchQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// Data format for response.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPatchQueryParameters.AltAsPatchAltQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// Shares the "alt" query name with the string Alt property, so set only one of them.
            /// </summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
#pragma warning restore CS1591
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
            /// <summary>Upload type. Must be "resumable" to create a resumable upload session, "media" or "multipart" for single-request uploads, and "multipart" for single-request uploads including metadata. "media" and "multipart" uploads must have 0 resumable chunks or will default to resumable.</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPatchQueryParameters.XgafvAsPatchXgafvQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPatchXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// The percent-encoded name matches the URL template. This property shares the
            /// parameter with the string Xgafv, so set only one.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PatchXgafvQueryParameterType? XgafvAsPatchXgafvQueryParameterType { get; set; }
#pragma warning restore CS1591
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithSendAsEmailItemRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPatchQueryParameters>
        {
        }
        /// <summary>
        /// Updates a send-as alias. If a signature is provided, Gmail will sanitize the HTML before saving it; if a signature is not provided, Gmail will leave the signature unchanged. Addresses other than the primary address for the account can only be updated by service account clients that have been delegated domain-wide authority.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithSendAsEmailItemRequestBuilderPutQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// Data format for response.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPutQueryParameters.AltAsPutAltQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// Shares the "alt" query name with the string Alt property, so set only one of them.
            /// </summary>
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
#pragma warning restore CS1591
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
            /// <summary>Upload type. Must be "resumable" to create a resumable upload session, "media" or "multipart" for single-request uploads, and "multipart" for single-request uploads including metadata. "media" and "multipart" uploads must have 0 resumable chunks or will default to resumable.</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPutQueryParameters.XgafvAsPutXgafvQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPutXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// The percent-encoded name matches the URL template. This property shares the
            /// parameter with the string Xgafv, so set only one.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
#pragma warning restore CS1591
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithSendAsEmailItemRequestBuilderPutRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder.WithSendAsEmailItemRequestBuilderPutQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
