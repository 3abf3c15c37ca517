#pragma warning disable CS0618
using Google.Apis.Kiota.Drive.Files.Item.Accessproposals;
using Google.Apis.Kiota.Drive.Files.Item.Comments;
using Google.Apis.Kiota.Drive.Files.Item.Copy;
using Google.Apis.Kiota.Drive.Files.Item.Download;
using Google.Apis.Kiota.Drive.Files.Item.Export;
using Google.Apis.Kiota.Drive.Files.Item.ListLabels;
using Google.Apis.Kiota.Drive.Files.Item.ModifyLabels;
using Google.Apis.Kiota.Drive.Files.Item.Permissions;
using Google.Apis.Kiota.Drive.Files.Item.Revisions;
using Google.Apis.Kiota.Drive.Files.Item.Watch;
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Item {
    /// <summary>
    /// Builds and executes requests for operations under /files/{fileId}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithFileItemRequestBuilder : BaseRequestBuilder {
        /// <summary>The accessproposals property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder Accessproposals
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The comments property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.Comments.CommentsRequestBuilder Comments
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.Comments.CommentsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The copy property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.Copy.CopyRequestBuilder Copy
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.Copy.CopyRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The download property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.Download.DownloadRequestBuilder Download
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.Download.DownloadRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The export property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.Export.ExportRequestBuilder Export
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.Export.ExportRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The listLabels property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.ListLabels.ListLabelsRequestBuilder ListLabels
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.ListLabels.ListLabelsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The modifyLabels property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.ModifyLabels.ModifyLabelsRequestBuilder ModifyLabels
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.ModifyLabels.ModifyLabelsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The permissions property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder Permissions
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The revisions property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.Revisions.RevisionsRequestBuilder Revisions
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.Revisions.RevisionsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The watch property</summary>
        public global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder Watch
        {
            get => new global::Google.Apis.Kiota.Drive.Files.Item.Watch.WatchRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithFileItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}{?%24%2Exgafv*,access_token*,acknowledgeAbuse*,addParents*,alt*,callback*,enforceSingleParent*,fields*,includeLabels*,includePermissionsForView*,keepRevisionForever*,key*,oauth_token*,ocrLanguage*,prettyPrint*,quotaUser*,removeParents*,supportsAllDrives*,supportsTeamDrives*,uploadType*,upload_protocol*,useContentAsIndexableText*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithFileItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}{?%24%2Exgafv*,access_token*,acknowledgeAbuse*,addParents*,alt*,callback*,enforceSingleParent*,fields*,includeLabels*,includePermissionsForView*,keepRevisionForever*,key*,oauth_token*,ocrLanguage*,prettyPrint*,quotaUser*,removeParents*,supportsAllDrives*,supportsTeamDrives*,uploadType*,upload_protocol*,useContentAsIndexableText*}", rawUrl) {
        }
        /// <summary>
        /// Permanently deletes a file owned by the user without moving it to the trash. If the targeted file is a folder, all descendants owned by the user are also deleted.
        /// </summary>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder.WithFileItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The request is built before the error mapping so that a failure inside the
            // configuration callback surfaces before any network work is attempted; nothing is
            // sent until the adapter call below.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // "XXX" is the catch-all key, so every 4XX and 5XX status is deserialized into
            // GoogleApiException and thrown. Adding a more specific key such as "404" here would
            // take precedence for that status only.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // SendNoContentAsync discards any response body, so a successful delete returns
            // nothing to the caller. Because the delete is permanent and also removes owned
            // descendants of a folder, a retry after a timeout may hit a file that is already gone
            // and raise an error.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets a file's metadata or content by ID.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.FileObject"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.FileObject> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder.WithFileItemRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // Query parameters set in the callback are merged into the URL template here; any left
            // null are dropped from the query string because every template variable is marked
            // optional with "*".
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Same catch-all mapping as the other operations: any error status becomes a
            // GoogleApiException rather than a null result.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The response is always parsed as a FileObject from JSON. Requesting raw content
            // through alt=media on this call would still go through the JSON parser, so content
            // downloads belong on the Download builder instead.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.FileObject>(requestInfo, global::Google.Apis.Kiota.Drive.Models.FileObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates a file's metadata and/or content. When calling this method, only populate fields in the request that you want to modify. When updating fields, some fields might change automatically, such as modifiedDate. This method supports patch semantics.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.FileObject"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="body"/> is <c>null</c>.</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.FileObject> PatchAsync(global::Google.Apis.Kiota.Drive.Models.FileObject body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder.WithFileItemRequestBuilderPatchQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The null check runs before building the request so the caller gets
            // ArgumentNullException at once instead of a serialization failure later.
            // ToPatchRequestInformation repeats the check because it can also be called on its
            // own.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The body is serialized into the request here, before sending, so changes made to it
            // after this point are not sent.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // Patch semantics mean only fields set on the body are written; fields left null are
            // not serialized and stay unchanged on the server. The returned FileObject reflects
            // server-side changes such as an updated modified date.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.FileObject>(requestInfo, global::Google.Apis.Kiota.Drive.Models.FileObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Permanently deletes a file owned by the user without moving it to the trash. If the targeted file is a folder, all descendants owned by the user are also deleted.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder.WithFileItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default) {
            // The same UrlTemplate is shared by all three verbs, so query names valid only for one
            // operation, such as addParents for PATCH, still appear in the template; which ones
            // are actually set depends on the query parameter class passed in.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configure runs the caller's callback, copying headers, options and query parameters
            // into the request; a null callback leaves defaults in place.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header the callback already set, so the caller's value wins
            // over this default. The order matters: moving this line above Configure would let the
            // callback replace it rather than the other way round.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets a file's metadata or content by ID.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder.WithFileItemRequestBuilderGetQueryParameters>> requestConfiguration = default) {
            // A GET with no callback yields only the fileId path, returning the server's default
            // field set for the file.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // TryAdd runs after Configure so a caller-supplied Accept header is preserved.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates a file's metadata and/or content. When calling this method, only populate fields in the request that you want to modify. When updating fields, some fields might change automatically, such as modifiedDate. This method supports patch semantics.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="body"/> is <c>null</c>.</exception>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Drive.Models.FileObject body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder.WithFileItemRequestBuilderPatchQueryParameters>> requestConfiguration = default) {
            // Kept even though PatchAsync already checks, because this method is public and can be
            // used to build a request without sending it.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // Accept is set before content so a caller-set Accept from the callback is not
            // overwritten; the content type is set separately by the next call.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // Serialization uses the adapter's JSON serializer factory, so the adapter must have
            // one registered for "application/json" or this call fails.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder WithUrl(string rawUrl) {
            // The new builder uses only rawUrl; path parameters such as fileId held by this
            // instance are not carried over, so the raw URL must already contain them.
            return new global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Permanently deletes a file owned by the user without moving it to the trash. If the targeted file is a folder, all descendants owned by the user are also deleted.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithFileItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder.WithFileItemRequestBuilderDeleteQueryParameters> {
        }
        /// <summary>
        /// Gets a file's metadata or content by ID.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithFileItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder.WithFileItemRequestBuilderGetQueryParameters> {
        }
        /// <summary>
        /// Updates a file's metadata and/or content. When calling this method, only populate fields in the request that you want to modify. When updating fields, some fields might change automatically, such as modifiedDate. This method supports patch semantics.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithFileItemRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.WithFileItemRequestBuilder.WithFileItemRequestBuilderPatchQueryParameters> {
        }
        /// <summary>
        /// Permanently deletes a file owned by the user without moving it to the trash. If the targeted file is a folder, all descendants owned by the user are also deleted.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithFileItemRequestBuilderDeleteQueryParameters {
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Deprecated: If an item isn't in a shared drive and its last parent is deleted but the item itself isn't, the item is moved to the org's My Drive root.</summary>
            [QueryParameter("enforceSingleParent")]
            public bool? EnforceSingleParent { get; set; }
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
            /// <summary>An opaque string that's used to store per-user quota for non-OAuth requests.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Whether the requesting application supports both My Drives and shared drives.</summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>Deprecated: Use `supportsAllDrives` instead.</summary>
            [QueryParameter("supportsTeamDrives")]
            public bool? SupportsTeamDrives { get; set; }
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
        }
        /// <summary>
        /// Gets a file's metadata or content by ID.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithFileItemRequestBuilderGetQueryParameters {
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Whether the user is acknowledging the risk of downloading known malware or other abusive files. This is only applicable when alt=media.</summary>
            [QueryParameter("acknowledgeAbuse")]
            public bool? AcknowledgeAbuse { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>A comma-separated list of IDs of labels to include in the labelInfo part of the response.</summary>
            [QueryParameter("includeLabels")]
            public string? IncludeLabels { get; set; }
            /// <summary>Specifies which additional view's permissions to include in the response. Only 'published' is supported.</summary>
            [QueryParameter("includePermissionsForView")]
            public string? IncludePermissionsForView { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that's used to store per-user quota for non-OAuth requests.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Whether the requesting application supports both My Drives and shared drives.</summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>Deprecated: Use `supportsAllDrives` instead.</summary>
            [QueryParameter("supportsTeamDrives")]
            public bool? SupportsTeamDrives { get; set; }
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
        }
        /// <summary>
        /// Updates a file's metadata and/or content. When calling this method, only populate fields in the request that you want to modify. When updating fields, some fields might change automatically, such as modifiedDate. This method supports patch semantics.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithFileItemRequestBuilderPatchQueryParameters {
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>A comma-separated list of parent IDs to add.</summary>
            [QueryParameter("addParents")]
            public string? AddParents { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Deprecated: If an item isn't in a shared drive and its last parent is deleted but the item itself isn't, the item is moved to the org's My Drive root.</summary>
            [QueryParameter("enforceSingleParent")]
            public bool? EnforceSingleParent { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>A comma-separated list of IDs of labels to include in the labelInfo part of the response.</summary>
            [QueryParameter("includeLabels")]
            public string? IncludeLabels { get; set; }
            /// <summary>Specifies which additional view's permissions to include in the response. Only 'published' is supported.</summary>
            [QueryParameter("includePermissionsForView")]
            public string? IncludePermissionsForView { get; set; }
            /// <summary>Whether to keep the new head revision forever.</summary>
            [QueryParameter("keepRevisionForever")]
            public bool? KeepRevisionForever { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>The language of the text in the source image that needs extraction.</summary>
            [QueryParameter("ocrLanguage")]
            public string? OcrLanguage { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that's used to store per-user quota for non-OAuth requests.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>A comma-separated list of parent IDs to remove.</summary>
            [QueryParameter("removeParents")]
            public string? RemoveParents { get; set; }
            /// <summary>Whether the requesting application supports both My Drives and shared drives.</summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>Deprecated: Use `supportsAllDrives` instead.</summary>
            [QueryParameter("supportsTeamDrives")]
            public bool? SupportsTeamDrives { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>Whether to use the uploaded content as indexable text.</summary>
            [QueryParameter("useContentAsIndexableText")]
            public bool? UseContentAsIndexableText { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPatchXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PatchXgafvQueryParameterType? XgafvAsPatchXgafvQueryParameterType { get; set; }
        }
    }
}
#pragma warning restore CS0618
