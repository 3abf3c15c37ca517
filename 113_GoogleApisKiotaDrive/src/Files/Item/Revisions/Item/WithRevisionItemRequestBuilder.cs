#pragma warning disable CS0618
using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Item.Revisions.Item {
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\revisions\{revisionId}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WithRevisionItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithRevisionItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/revisions/{revisionId}{?%24%2Exgafv*,access_token*,acknowledgeAbuse*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithRevisionItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/revisions/{revisionId}{?%24%2Exgafv*,access_token*,acknowledgeAbuse*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Permanently deletes a revision. This method is only applicable to files with binary content in Google Drive. Only the owner of the file can remove a revision. File revisions for a file associated with a Shared Drive are disabled, and all revisions are brought in-line with the Shared Drive retention policy.
        /// </summary>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder.WithRevisionItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is fully built before the error mapping and the send, so a failure
            // inside the configuration callback happens before any network call is made.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // "XXX" matches every 4XX and 5XX status, so failures such as a non-owner trying to
            // delete a revision surface as GoogleApiException rather than as a silent return.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // SendNoContentAsync does not parse a response body, so the task finishes with no
            // result on success. The deletion is permanent, and this code offers no way to undo
            // it.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets a revision's metadata or content by ID.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Revision"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.Revision> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder.WithRevisionItemRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Uses the GET query parameter class, which alone among these classes has
            // AcknowledgeAbuse. That option only has an effect if it is set through this
            // configuration callback.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Every error status maps to GoogleApiException through the "XXX" wildcard key.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The response is parsed as Revision metadata. With the default Accept header of
            // application/json, the JSON parse here expects a metadata body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.Revision>(requestInfo, global::Google.Apis.Kiota.Drive.Models.Revision.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates a revision with patch semantics.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Revision"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="ArgumentNullException">When <paramref name="body"/> is null</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.Revision> PatchAsync(global::Google.Apis.Kiota.Drive.Models.Revision body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder.WithRevisionItemRequestBuilderPatchQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Checking here makes a null body fail at once with ArgumentNullException, before any
            // request information or error mapping is built.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The body is serialized at this point, so later changes to the passed Revision object
            // do not alter this request.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            // As with get and delete, any 4XX or 5XX response is turned into GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The service's response is parsed into a new Revision instance. The body object that
            // was passed in is not updated with the returned values.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.Revision>(requestInfo, global::Google.Apis.Kiota.Drive.Models.Revision.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Permanently deletes a revision. This method is only applicable to files with binary content in Google Drive. Only the owner of the file can remove a revision. File revisions for a file associated with a Shared Drive are disabled, and all revisions are brought in-line with the Shared Drive retention policy.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder.WithRevisionItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default)
        {
            // DELETE uses the same template as GET and PATCH. The acknowledgeAbuse slot in that
            // template stays empty, because the delete query parameter class has no such property.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // The configuration callback runs before the Accept header is added, so a header the
            // caller supplies takes priority.
            requestInfo.Configure(requestConfiguration);
            // Accept is added only if no Accept header is present already.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets a revision's metadata or content by ID.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder.WithRevisionItemRequestBuilderGetQueryParameters>> requestConfiguration = default)
        {
            // This builds the same URL as delete and patch. Only the method and the query
            // parameter type differ.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // A null configuration callback is allowed. In that case only the path parameters are
            // used to expand the URL.
            requestInfo.Configure(requestConfiguration);
            // The default Accept header is JSON. A caller-supplied Accept header is left in place.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates a revision with patch semantics.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Drive.Models.Revision body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder.WithRevisionItemRequestBuilderPatchQueryParameters>> requestConfiguration = default)
        {
            // The same null check is repeated here because this method is public and can be called
            // directly, without PatchAsync.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // PATCH asks the service to change only the fields that are serialized. Properties
            // left unset on the body are left out of the JSON.
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            // Query options are applied before the content is set, though the order of these two
            // steps does not affect the serialized body.
            requestInfo.Configure(requestConfiguration);
            // The Accept header is added only when it is not already present.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // This uses the request adapter's serialization writer factory for "application/json".
            // If no writer is registered for that content type, serialization fails here, before
            // anything is sent.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public WithRevisionItemRequestBuilder WithUrl(string rawUrl)
        {
            // Only the adapter is kept. Path parameters such as fileId and revisionId must already
            // be part of rawUrl.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Permanently deletes a revision. This method is only applicable to files with binary content in Google Drive. Only the owner of the file can remove a revision. File revisions for a file associated with a Shared Drive are disabled, and all revisions are brought in-line with the Shared Drive retention policy.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithRevisionItemRequestBuilderDeleteQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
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
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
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
        public partial class WithRevisionItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder.WithRevisionItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Gets a revision's metadata or content by ID.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithRevisionItemRequestBuilderGetQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Whether the user is acknowledging the risk of downloading known malware or other abusive files.</summary>
            [QueryParameter("acknowledgeAbuse")]
            public bool? AcknowledgeAbuse { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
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
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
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
        public partial class WithRevisionItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder.WithRevisionItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Updates a revision with patch semantics.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithRevisionItemRequestBuilderPatchQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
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
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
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
        public partial class WithRevisionItemRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Revisions.Item.WithRevisionItemRequestBuilder.WithRevisionItemRequestBuilderPatchQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
