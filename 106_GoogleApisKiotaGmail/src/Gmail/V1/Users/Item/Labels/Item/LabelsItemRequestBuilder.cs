using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Labels.Item {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\labels\{id}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class LabelsItemRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Builds and executes requests for operations under \gmail\v1\users\{userId}\labels\{id}
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public LabelsItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/labels/{id}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>
        /// Builds and executes requests for operations under \gmail\v1\users\{userId}\labels\{id}
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public LabelsItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/labels/{id}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Immediately and permanently deletes the specified label and removes it from any messages and threads that it is applied to.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task DeleteAsync(Action<RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The Delete query-parameter type is distinct from the Get, Patch and Put ones, so a
            // configuration written for another verb cannot be passed here.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // "XXX" is a wildcard key, so every error status, whether 4xx or 5xx, is deserialized
            // as GoogleApiException and thrown to the caller instead of returning quietly.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // SendNoContentAsync reads no body, so a successful delete gives the caller nothing
            // back; the only signal of failure is the exception from the error mapping.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets the specified label.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.Label"/></returns>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Label?> GetAsync(Action<RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The request is built by the same public method callers can use on their own, so
            // anything sent here matches what ToGetRequestInformation returns.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // A new mapping is made on each call, so changing one call's error handling does not
            // affect the others or any other builder.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The Label factory is passed so the adapter can build the typed model from the JSON;
            // the result is nullable because an empty response body yields null, not an exception.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Label>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Label.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates the specified label. This method supports patch semantics.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.Label"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#nullable enable
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Label?> PatchAsync(global::Google.Apis.Kiota.Gmail.Models.Label body, Action<RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderPatchQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
#pragma warning restore CS1591
            // The null check comes before any request is built, so a missing body fails at once
            // with ArgumentNullException and nothing goes over the network.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // ToPatchRequestInformation checks for null again; the earlier check here only makes
            // the failure occur in the method the caller actually invoked.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            // As in the other verbs, "XXX" sends every failed status to GoogleApiException, so a
            // bad label or id shows up as a thrown exception.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // PATCH sends only the fields set on body, and the label returned is the one the
            // server holds after the update, not a copy of body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Label>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Label.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
#nullable restore
#pragma warning restore CS1591
        /// <summary>
        /// Updates the specified label.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.Label"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#nullable enable
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Label?> PutAsync(global::Google.Apis.Kiota.Gmail.Models.Label body, Action<RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderPutQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
#pragma warning restore CS1591
            // PUT replaces the whole label, so fields left unset on body may be cleared on the
            // server, unlike with PatchAsync.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // Body serialization happens while the request information is built, so the content is
            // fixed before the adapter sends anything.
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            // The wildcard "XXX" key keeps error handling identical across all four verbs of this
            // builder.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // Both PatchAsync and PutAsync deserialize the response with the Label factory, so a
            // caller can treat their results the same way.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Label>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Label.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
#nullable restore
#pragma warning restore CS1591
        /// <summary>
        /// Immediately and permanently deletes the specified label and removes it from any messages and threads that it is applied to.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default) {
            // UrlTemplate and PathParameters come from the constructor, so userId and id must
            // already be set in the dictionary or carried in a raw URL given to this builder.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
#pragma warning disable CS0618
            requestInfo.Configure(requestConfiguration);
#pragma warning restore CS0618
            // TryAdd leaves in place an Accept header that requestConfiguration has already set,
            // so the default here never overrides the caller's choice.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets the specified label.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderGetQueryParameters>> requestConfiguration = default) {
            // This builds the request without sending it, so callers can inspect it or batch it
            // before passing it to an adapter.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
#pragma warning disable CS0618
            // Query properties left null are not expanded into the URL, because every query
            // variable in the template is optional.
            requestInfo.Configure(requestConfiguration);
#pragma warning restore CS0618
            // Setting Accept after Configure is what lets a header supplied by the caller take
            // precedence through TryAdd.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates the specified label. This method supports patch semantics.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#nullable enable
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Gmail.Models.Label body, Action<RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderPatchQueryParameters>> requestConfiguration = default) {
#pragma warning restore CS1591
            // This public method can be called directly, without PatchAsync, so it checks body for
            // null on its own.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // PATCH and PUT share the same URL template and differ only in the HTTP method and
            // their documented semantics.
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
#pragma warning disable CS0618
            requestInfo.Configure(requestConfiguration);
#pragma warning restore CS0618
            // Accept is set before the content so that the request carries both the expected
            // response type and the body type.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The adapter's serialization writer is used to turn body into JSON, so the output
            // depends on the serializer registered for "application/json".
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
#nullable restore
#pragma warning restore CS1591
        /// <summary>
        /// Updates the specified label.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#nullable enable
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.Gmail.Models.Label body, Action<RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderPutQueryParameters>> requestConfiguration = default) {
#pragma warning restore CS1591
            // This is checked on its own for the same reason as in ToPatchRequestInformation,
            // since callers may build PUT requests directly.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The PUT method here is what makes the call a full replacement instead of the partial
            // update done by PATCH.
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
#pragma warning disable CS0618
            // The caller's configuration is applied before the default headers and the body are
            // added.
            requestInfo.Configure(requestConfiguration);
#pragma warning restore CS0618
            // TryAdd keeps any Accept value the caller has already set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized at build time, so later changes to the body object do not
            // affect this RequestInformation.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
#nullable restore
#pragma warning restore CS1591
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Labels.Item.LabelsItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Labels.Item.LabelsItemRequestBuilder WithUrl(string rawUrl) {
            // The new builder keeps only the raw URL and the adapter, so path parameters and query
            // options set on this instance do not carry over.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Labels.Item.LabelsItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Immediately and permanently deletes the specified label and removes it from any messages and threads that it is applied to.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class LabelsItemRequestBuilderDeleteQueryParameters {
            ///<summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            ///<summary>
            ///Data format for the response.
            ///This property is deprecated, use <see cref="AltAsDeleteAltQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            public string? Alt { get; set; }
            ///<summary>
            ///Data format for the response.
            ///</summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
#nullable restore
#pragma warning restore CS1591
            ///<summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            ///<summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            ///<summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            ///<summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            ///<summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            ///<summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            ///<summary>
            ///V1 error format.
            ///This property is deprecated, use <see cref="XgafvAsDeleteXgafvQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            ///<summary>
            ///V1 error format.
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Immediately and permanently deletes the specified label and removes it from any messages and threads that it is applied to.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class LabelsItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderDeleteQueryParameters> {
        }
        /// <summary>
        /// Gets the specified label.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class LabelsItemRequestBuilderGetQueryParameters {
            ///<summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            ///<summary>
            ///Data format for the response.
            ///This property is deprecated, use <see cref="AltAsGetAltQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            public string? Alt { get; set; }
            ///<summary>
            ///Data format for the response.
            ///</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
#nullable restore
#pragma warning restore CS1591
            ///<summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            ///<summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            ///<summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            ///<summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            ///<summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            ///<summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            ///<summary>
            ///V1 error format.
            ///This property is deprecated, use <see cref="XgafvAsGetXgafvQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            ///<summary>
            ///V1 error format.
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Gets the specified label.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class LabelsItemRequestBuilderGetRequestConfiguration : RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderGetQueryParameters> {
        }
        /// <summary>
        /// Updates the specified label. This method supports patch semantics.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class LabelsItemRequestBuilderPatchQueryParameters {
            ///<summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            ///<summary>
            ///Data format for the response.
            ///This property is deprecated, use <see cref="AltAsPatchAltQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            public string? Alt { get; set; }
            ///<summary>
            ///Data format for the response.
            ///</summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
#nullable restore
#pragma warning restore CS1591
            ///<summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            ///<summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            ///<summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            ///<summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            ///<summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            ///<summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            ///<summary>
            ///V1 error format.
            ///This property is deprecated, use <see cref="XgafvAsPatchXgafvQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsPatchXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            ///<summary>
            ///V1 error format.
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            public PatchXgafvQueryParameterType? XgafvAsPatchXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Updates the specified label. This method supports patch semantics.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class LabelsItemRequestBuilderPatchRequestConfiguration : RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderPatchQueryParameters> {
        }
        /// <summary>
        /// Updates the specified label.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class LabelsItemRequestBuilderPutQueryParameters {
            ///<summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            ///<summary>
            ///Data format for the response.
            ///This property is deprecated, use <see cref="AltAsPutAltQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            public string? Alt { get; set; }
            ///<summary>
            ///Data format for the response.
            ///</summary>
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
#nullable restore
#pragma warning restore CS1591
            ///<summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            ///<summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            ///<summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            ///<summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            ///<summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            ///<summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            ///<summary>
            ///V1 error format.
            ///This property is deprecated, use <see cref="XgafvAsPutXgafvQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsPutXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            ///<summary>
            ///V1 error format.
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            public PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Updates the specified label.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class LabelsItemRequestBuilderPutRequestConfiguration : RequestConfiguration<LabelsItemRequestBuilder.LabelsItemRequestBuilderPutQueryParameters> {
        }
    }
}
