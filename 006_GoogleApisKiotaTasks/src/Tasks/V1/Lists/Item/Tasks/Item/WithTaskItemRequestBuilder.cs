#pragma warning disable CS0618
using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move;
using Google.Apis.Kiota.Tasks.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item
{
    /// <summary>
    /// Builds and executes requests for operations under \tasks\{tasklist}\tasks\{task}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithTaskItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// The move property
        /// </summary>
        public global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder Move
        {
            // Each read builds a new MoveRequestBuilder that shares this builder's path
            // parameters, so the tasklist and task values set here carry into the move URL.
            // Nothing is cached, and changing the dictionary after this point changes what later
            // builders resolve.
            get => new global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithTaskItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/lists/{tasklist}/tasks/{task}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithTaskItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/lists/{tasklist}/tasks/{task}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Deletes the specified task from the task list. 
        /// </summary>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built first so DeleteAsync sends exactly what
            // ToDeleteRequestInformation returns. Anything a caller sets through
            // requestConfiguration, such as headers, query options or middleware options, is
            // applied before sending.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // The "XXX" key matches any error status. Any non-success response is parsed as a
            // GoogleApiException and thrown, in place of a generic failure. Without this entry,
            // error bodies from the service would not be turned into that model.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // SendNoContentAsync reads no response body, so a successful delete only completes the
            // task and returns no data. ConfigureAwait(false) keeps the continuation off the
            // caller's synchronization context, which helps avoid deadlocks when callers block on
            // the result.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns the specified task.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Models.TaskObject"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Tasks.Models.TaskObject?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The same path and query template serves every verb. Only the HTTP method and the
            // body differ between the four operations, so they all target the URL for one task in
            // one list.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Every status code routes to GoogleApiException, as it does for delete, so failures
            // reach the caller as that exception type and not as a null result.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The result is nullable because the adapter may return null when the response has no
            // body. Callers should check for null even after a successful status.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Tasks.Models.TaskObject>(requestInfo, global::Google.Apis.Kiota.Tasks.Models.TaskObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates the specified task.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Models.TaskObject"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Tasks.Models.TaskObject?> PatchAsync(global::Google.Apis.Kiota.Tasks.Models.TaskObject body, Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The body is checked before any request is built, so a null task fails here with
            // ArgumentNullException and sends nothing. ToPatchRequestInformation repeats the check
            // because it is public and can be called directly.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The body's fields are serialized into the request at this point. Changing the
            // TaskObject after this call does not change the content of this request.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            // Failed updates surface as a GoogleApiException through the catch-all "XXX" mapping,
            // the same as for the other verbs.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The returned task is the service's copy after the update and may differ from the
            // body that was sent.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Tasks.Models.TaskObject>(requestInfo, global::Google.Apis.Kiota.Tasks.Models.TaskObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates the specified task.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Models.TaskObject"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Tasks.Models.TaskObject?> PutAsync(global::Google.Apis.Kiota.Tasks.Models.TaskObject body, Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderPutQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The null check runs before any other work, as in PatchAsync, so a missing body never
            // reaches the adapter.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // PUT sends the whole TaskObject, while PATCH uses the same body type and serializer.
            // Only the HTTP verb tells the service how to apply the body.
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            // Any error status is parsed into GoogleApiException, as for the other operations.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The result is nullable, as with PATCH, because an empty response body gives null.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Tasks.Models.TaskObject>(requestInfo, global::Google.Apis.Kiota.Tasks.Models.TaskObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Deletes the specified task from the task list. 
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
            // DELETE carries no content, so only the method, template and path parameters are set
            // before configuration.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added. Because TryAdd does not overwrite,
            // an Accept header a caller set in requestConfiguration takes precedence.
            requestInfo.Configure(requestConfiguration);
            // JSON is requested even though DeleteAsync never reads a success body. Error bodies
            // still need to be JSON for the GoogleApiException mapping.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns the specified task.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // Query options set on the configuration fill the template's optional query slots.
            // Options left null are omitted from the URL.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // The caller's configuration is applied before the default Accept header, so a header
            // the caller supplies is kept.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates the specified task.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Tasks.Models.TaskObject body, Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default)
        {
            // This repeats the null check so that building the request alone rejects a null body,
            // without going through PatchAsync.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            // Configuration comes before content, so a caller can change headers but the
            // serialized body is always written afterwards.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized as JSON through the adapter's serialization writer factory.
            // If no JSON serializer is registered with the adapter, this step fails before
            // anything is sent.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Updates the specified task.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.Tasks.Models.TaskObject body, Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderPutQueryParameters>>? requestConfiguration = default)
        {
            // This keeps the same null precondition as ToPatchRequestInformation, since it is also
            // public and can be called on its own.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The full task is written as JSON. Properties the serializer leaves out are not sent
            // in the request.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the adapter. The path parameters and template from this
            // builder are ignored, and the raw URL is used exactly as given.
            return new global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Deletes the specified task from the task list. 
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithTaskItemRequestBuilderDeleteQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
#nullable restore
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
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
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
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithTaskItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Returns the specified task.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithTaskItemRequestBuilderGetQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
#nullable restore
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
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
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
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithTaskItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Updates the specified task.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithTaskItemRequestBuilderPatchQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
#nullable restore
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
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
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
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PatchXgafvQueryParameterType? XgafvAsPatchXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithTaskItemRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderPatchQueryParameters>
        {
        }
        /// <summary>
        /// Updates the specified task.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithTaskItemRequestBuilderPutQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
#nullable restore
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
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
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
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithTaskItemRequestBuilderPutRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.WithTaskItemRequestBuilder.WithTaskItemRequestBuilderPutQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
