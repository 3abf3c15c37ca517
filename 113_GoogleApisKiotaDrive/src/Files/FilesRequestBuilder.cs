using Google.Apis.Kiota.Drive.Files.GenerateIds;
using Google.Apis.Kiota.Drive.Files.Item;
using Google.Apis.Kiota.Drive.Files.Trash;
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files {
    /// <summary>
    /// Builds and executes requests for operations under \files
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class FilesRequestBuilder : BaseRequestBuilder {
        /// <summary>The generateIds property</summary>
        public GenerateIdsRequestBuilder GenerateIds { get =>
            new GenerateIdsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The trash property</summary>
        public TrashRequestBuilder Trash { get =>
            new TrashRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Drive.files.item collection
        /// </summary>
        /// <param name="position">Unique identifier for the item to address.</param>
        /// <returns>A <see cref="WithFileItemRequestBuilder"/></returns>
        public WithFileItemRequestBuilder this[string position] {
            get {
                // Copy the path parameters so that adding "fileId" never changes this builder's
                // dictionary, which later GenerateIds, Trash and indexer calls still share.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Dictionary.Add throws ArgumentException if "fileId" is already present in the
                // inherited path parameters, for example when this builder was built from a
                // dictionary that had it. The value is passed through unchanged, so an empty or
                // null id is not rejected here.
                urlTplParams.Add("fileId", position);
                // Each indexer access returns a fresh builder, so callers may keep or discard it
                // freely. No request is sent until one of its methods runs.
                return new WithFileItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="FilesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public FilesRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files{?%24%2Exgafv*,access_token*,alt*,callback*,corpora*,corpus*,driveId*,enforceSingleParent*,fields*,ignoreDefaultVisibility*,includeItemsFromAllDrives*,includeLabels*,includePermissionsForView*,includeTeamDriveItems*,keepRevisionForever*,key*,oauth_token*,ocrLanguage*,orderBy*,pageSize*,pageToken*,prettyPrint*,q*,quotaUser*,spaces*,supportsAllDrives*,supportsTeamDrives*,teamDriveId*,uploadType*,upload_protocol*,useContentAsIndexableText*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="FilesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public FilesRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files{?%24%2Exgafv*,access_token*,alt*,callback*,corpora*,corpus*,driveId*,enforceSingleParent*,fields*,ignoreDefaultVisibility*,includeItemsFromAllDrives*,includeLabels*,includePermissionsForView*,includeTeamDriveItems*,keepRevisionForever*,key*,oauth_token*,ocrLanguage*,orderBy*,pageSize*,pageToken*,prettyPrint*,q*,quotaUser*,spaces*,supportsAllDrives*,supportsTeamDrives*,teamDriveId*,uploadType*,upload_protocol*,useContentAsIndexableText*}", rawUrl) {
        }
        /// <summary>
        /// Lists or searches files.
        /// </summary>
        /// <returns>A Task&lt;FileList&gt;</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<FileList?> GetAsync(Action<RequestConfiguration<FilesRequestBuilder.FilesRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // Building the request is kept separate so callers can inspect or send the same
            // RequestInformation themselves through ToGetRequestInformation.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Under Kiota's mapping rules, the "XXX" key matches any 4xx or 5xx status. Every
            // error response is therefore deserialized as GoogleApiException and thrown, rather
            // than being returned.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
            {
"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue
            },
        };
            // A successful response is parsed as FileList. The result is nullable because the
            // adapter can return null when the response has no body. ConfigureAwait(false) stops
            // the continuation from resuming on the caller's synchronization context.
            return await RequestAdapter.SendAsync<FileList>(requestInfo, global::Google.Apis.Kiota.Drive.Models.FileList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a new file.
        /// </summary>
        /// <returns>A Task&lt;FileObject&gt;</returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.ArgumentNullException"></exception>
        public async Task<FileObject?> PostAsync(FileObject body, Action<RequestConfiguration<FilesRequestBuilder.FilesRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // Reject a null body before any request is built, so the failure appears as
            // ArgumentNullException rather than a serialization error inside the adapter.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // ToPostRequestInformation repeats the null check because it is public and can be
            // called directly.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // As with GET, every 4xx or 5xx status maps to GoogleApiException through the "XXX"
            // catch-all.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
            {
"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue
            },
        };
            // The created file is returned as FileObject, parsed from the response and not from
            // the body that was sent, so server-assigned fields appear only in the returned
            // object.
            return await RequestAdapter.SendAsync<FileObject>(requestInfo, global::Google.Apis.Kiota.Drive.Models.FileObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists or searches files.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<FilesRequestBuilder.FilesRequestBuilderGetQueryParameters>>? requestConfiguration = default) {
            // The URL template and a reference to this builder's path parameters are combined
            // here. The URL is expanded only when the request is sent.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Apply the caller's headers, options and query parameters first, so that the
            // following TryAdd can see a caller-supplied Accept header.
            requestInfo.Configure(requestConfiguration);
            // TryAdd does not overwrite an Accept value that the caller set in the configuration.
            // It only fills in JSON when none was given.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Creates a new file.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException"></exception>
        public RequestInformation ToPostRequestInformation(FileObject body, Action<RequestConfiguration<FilesRequestBuilder.FilesRequestBuilderPostQueryParameters>>? requestConfiguration = default) {
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // POST uses the same template as GET. Only the query parameters the caller sets, such
            // as uploadType or ocrLanguage, are expanded into the URL.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configuration must run before the body is set, but it cannot replace the content.
            // Only headers, options and query parameters come from it.
            requestInfo.Configure(requestConfiguration);
            // Same as GET: the caller's Accept header wins, and JSON is the fallback.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized as JSON through the adapter's serialization writer factory.
            // Without a JSON writer registered for "application/json", this call fails.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <returns>A <see cref="FilesRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public FilesRequestBuilder WithUrl(string rawUrl) {
            // A raw URL replaces template expansion entirely. Path parameters and any query
            // settings are not merged in, so the URL must already be complete and encoded.
            return new FilesRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists or searches files.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class FilesRequestBuilderGetQueryParameters {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// This string property and AltAsGetAltQueryParameterType both map to "alt". Set only
            /// one of them, so the query never carries two competing values.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Bodies of items (files/documents) to which the query applies. Supported bodies are `default`, `domain`, `drive` and `allDrives`. Prefer `default` or `drive` to `allDrives` for efficiency. By default, corpora is set to `default`. However, this can change depending on the filter set through the `q` parameter.</summary>
            [QueryParameter("corpora")]
            public string? Corpora { get; set; }
            /// <summary>Deprecated: The source of files to list. Use `corpora` instead.</summary>
            [QueryParameter("corpus")]
            public string? Corpus { get; set; }
            /// <summary>ID of the shared drive to search.</summary>
            [QueryParameter("driveId")]
            public string? DriveId { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>Whether both My Drive and shared drive items should be included in results. This parameter will only be effective until June 1, 2020. Afterwards shared drive items will be included in the results.</summary>
            [QueryParameter("includeItemsFromAllDrives")]
            public bool? IncludeItemsFromAllDrives { get; set; }
            /// <summary>A comma-separated list of IDs of labels to include in the `labelInfo` part of the response.</summary>
            [QueryParameter("includeLabels")]
            public string? IncludeLabels { get; set; }
            /// <summary>Specifies which additional view's permissions to include in the response. Only `published` is supported.</summary>
            [QueryParameter("includePermissionsForView")]
            public string? IncludePermissionsForView { get; set; }
            /// <summary>Deprecated use `includeItemsFromAllDrives` instead.</summary>
            [QueryParameter("includeTeamDriveItems")]
            public bool? IncludeTeamDriveItems { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>A comma-separated list of sort keys. Valid keys are: * `createdTime`: When the file was created. * `folder`: The folder ID. This field is sorted using alphabetical ordering. * `modifiedByMeTime`: The last time the file was modified by the user. * `modifiedTime`: The last time the file was modified by anyone. * `name`: The name of the file. This field is sorted using alphabetical ordering, so 1, 12, 2, 22. * `name_natural`: The name of the file. This field is sorted using natural sort ordering, so 1, 2, 12, 22. * `quotaBytesUsed`: The number of storage quota bytes used by the file. * `recency`: The most recent timestamp from the file's date-time fields. * `sharedWithMeTime`: When the file was shared with the user, if applicable. * `starred`: Whether the user has starred the file. * `viewedByMeTime`: The last time the file was viewed by the user. Each key sorts ascending by default, but may be reversed with the `desc` modifier. Example usage: `?orderBy=folder,modifiedTime desc,name`. Please note that there is a current limitation for users with approximately one million files in which the requested sort order is ignored.</summary>
            [QueryParameter("orderBy")]
            public string? OrderBy { get; set; }
            /// <summary>The maximum number of files to return per page. Partial or empty result pages are possible even before the end of the files list has been reached.</summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>The token for continuing a previous list request on the next page. This should be set to the value of `nextPageToken` from the previous response.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>A query for filtering the file results. See the "Search for Files" guide for supported syntax.</summary>
            [QueryParameter("q")]
            public string? Q { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>A comma-separated list of spaces to query within the corpora. Supported values are 'drive', 'appDataFolder' and 'photos'.</summary>
            [QueryParameter("spaces")]
            public string? Spaces { get; set; }
            /// <summary>Whether the requesting application supports both My Drives and shared drives.</summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>Deprecated use `supportsAllDrives` instead.</summary>
            [QueryParameter("supportsTeamDrives")]
            public bool? SupportsTeamDrives { get; set; }
            /// <summary>Deprecated use `driveId` instead.</summary>
            [QueryParameter("teamDriveId")]
            public string? TeamDriveId { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// This property shares its percent-encoded query name with
            /// XgafvAsGetXgafvQueryParameterType. The name must match the URL template entry
            /// exactly, or the value is dropped during expansion.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class FilesRequestBuilderGetRequestConfiguration : RequestConfiguration<FilesRequestBuilder.FilesRequestBuilderGetQueryParameters> {
        }
        /// <summary>
        /// Creates a new file.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class FilesRequestBuilderPostQueryParameters {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// This property shares the "alt" name with AltAsPostAltQueryParameterType. Set just
            /// one of the two.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Whether a single parent is enforced for the file.</summary>
            [QueryParameter("enforceSingleParent")]
            public bool? EnforceSingleParent { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>Whether to ignore the domain's default visibility settings for the created file. Domain administrators can choose to make all uploaded files visible to the domain by default; this parameter bypasses that behavior for the request. Permissions are still inherited from parent folders.</summary>
            [QueryParameter("ignoreDefaultVisibility")]
            public bool? IgnoreDefaultVisibility { get; set; }
            /// <summary>A comma-separated list of IDs of labels to include in the `labelInfo` part of the response.</summary>
            [QueryParameter("includeLabels")]
            public string? IncludeLabels { get; set; }
            /// <summary>Specifies which additional view's permissions to include in the response. Only `published` is supported.</summary>
            [QueryParameter("includePermissionsForView")]
            public string? IncludePermissionsForView { get; set; }
            /// <summary>Whether to set the 'keepForever' field in the new head revision. This is only applicable to files with binary content in Google Drive. Only 200 revisions for the file can be kept forever. If the limit is reached, try deleting pinned revisions.</summary>
            [QueryParameter("keepRevisionForever")]
            public bool? KeepRevisionForever { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>A language hint for OCR processing during image import (ISO 639-1 code).</summary>
            [QueryParameter("ocrLanguage")]
            public string? OcrLanguage { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Whether the requesting application supports both My Drives and shared drives.</summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>Deprecated use `supportsAllDrives` instead.</summary>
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
#pragma warning disable CS1591
            /// <summary>
            /// This property shares its encoded query name with XgafvAsPostXgafvQueryParameterType.
            /// Set just one of the two, and keep the name identical to the template entry.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class FilesRequestBuilderPostRequestConfiguration : RequestConfiguration<FilesRequestBuilder.FilesRequestBuilderPostQueryParameters> {
        }
    }
}
