using Google.Apis.Kiota.Drive.Files.Item.Permissions.Item;
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Item.Permissions {
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\permissions
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PermissionsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Drive.files.item.permissions.item collection
        /// </summary>
        /// <param name="position">The ID of the permission.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Permissions.Item.WithPermissionItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Files.Item.Permissions.Item.WithPermissionItemRequestBuilder this[string position]
        {
            // Each access builds a fresh builder over a copy of this builder's path parameters, so
            // indexing never mutates PathParameters and sibling permission builders stay
            // independent of each other.
            get
            {
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Dictionary.Add throws ArgumentException if "permissionId" is already present,
                // which happens when this builder's own path parameters already carry that key. A
                // null position is stored as given, and the template then expands it as an
                // undefined variable.
                urlTplParams.Add("permissionId", position);
                return new global::Google.Apis.Kiota.Drive.Files.Item.Permissions.Item.WithPermissionItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url decoder parameters.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PermissionsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/permissions{?%24%2Exgafv*,access_token*,alt*,callback*,emailMessage*,enforceSingleParent*,fields*,includePermissionsForView*,key*,moveToNewOwnersRoot*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,sendNotificationEmail*,supportsAllDrives*,supportsTeamDrives*,transferOwnership*,uploadType*,upload_protocol*,useDomainAdminAccess*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PermissionsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/permissions{?%24%2Exgafv*,access_token*,alt*,callback*,emailMessage*,enforceSingleParent*,fields*,includePermissionsForView*,key*,moveToNewOwnersRoot*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,sendNotificationEmail*,supportsAllDrives*,supportsTeamDrives*,transferOwnership*,uploadType*,upload_protocol*,useDomainAdminAccess*}", rawUrl)
        {
        }
        /// <summary>
        /// Returns the list of permissions for a file.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="GoogleApiException">When receiving a service error (4XX and 5XX)</exception>
        public async Task<PermissionList?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder.PermissionsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            #pragma warning disable CS0618
            #pragma warning disable CA1031
            #pragma warning disable CA1068
            // The request is built separately from sending so that callers can inspect or batch
            // the same RequestInformation through ToGetRequestInformation without performing I/O.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The single "XXX" key maps every 4XX and 5XX status to GoogleApiException, so callers
            // catch one exception type for any service error.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context. The
            // result is nullable because an empty response body yields null, not an empty
            // PermissionList. For paging, pass the previous response's nextPageToken as PageToken.
            return await RequestAdapter.SendAsync(requestInfo, global::Google.Apis.Kiota.Drive.Models.PermissionList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a permission for a file or shared drive. **Warning:** Concurrent permissions operations on the same file are not supported; only the last update is applied.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="GoogleApiException">When receiving a service error (4XX and 5XX)</exception>
        public async Task<Permission?> PostAsync(Permission body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder.PermissionsRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // This repeats the check in ToPostRequestInformation so the exception is raised before
            // any error mapping or adapter work, and names this method's own parameter.
            if(body == null) throw new ArgumentNullException(nameof(body));
            #pragma warning disable CS0618
            #pragma warning disable CA1031
            #pragma warning disable CA1068
            // Building through ToPostRequestInformation keeps the headers, query options and
            // serialized body identical whether a caller sends the request here or sends the
            // RequestInformation itself.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // Errors map the same way as for GET. On success the created permission is returned as
            // the service echoes it, limited to the selected fields when Fields is set.
            return await RequestAdapter.SendAsync(requestInfo, global::Google.Apis.Kiota.Drive.Models.Permission.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns the list of permissions for a file.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder.PermissionsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0618
            // The URL template and path parameters are passed unchanged, so the fileId and baseurl
            // values supplied at construction decide the target. When the builder was made from a
            // raw URL, that URL is used as is and query parameters are not expanded into it.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure runs the caller's delegate against a fresh RequestConfiguration, then
            // copies its headers, options and query parameters onto the request. That is why
            // headers set there are already present when the Accept line below runs.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves any Accept value the caller set in requestConfiguration in place and
            // only supplies application/json when none was given.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Creates a permission for a file or shared drive. **Warning:** Concurrent permissions operations on the same file are not supported; only the last update is applied.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="ArgumentNullException">When receiving a null value for a request body.</exception>
        public RequestInformation ToPostRequestInformation(Permission body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder.PermissionsRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // The null check comes before any request state is built, so a missing body fails fast
            // with ArgumentNullException instead of producing a POST with empty content.
            if(body == null) throw new ArgumentNullException(nameof(body));
#pragma warning disable CS0618
            // Same template and parameters as the GET path. Only the method and the body differ
            // between listing and creating permissions on the same file.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Query options such as transferOwnership, sendNotificationEmail and emailMessage
            // reach the URL only through this call. Properties left null are omitted, because
            // every template variable is optional.
            requestInfo.Configure(requestConfiguration);
            // As in the GET path, a caller-supplied Accept header wins over this default.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized with the adapter's serialization writer factory for
            // application/json, which also sets Content-Type. It must run after Configure so the
            // caller's options do not replace the content.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder carries only the raw URL and the shared adapter. Path parameters,
            // including any fileId, are dropped, so the raw URL must already contain the full path
            // and query.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Returns the list of permissions for a file.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PermissionsRequestBuilderGetQueryParameters
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
#pragma warning disable CS1591
            /// <summary>
            /// This shares the "alt" key with AltAsGetAltQueryParameterType. Set only one of the
            /// two, since both serialize to the same query name.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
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
            /// Specifies which additional view's permissions to include in the response. Only 'published' is supported.
            /// </summary>
            [QueryParameter("includePermissionsForView")]
            public string? IncludePermissionsForView { get; set; }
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
            /// The number of permissions to return per page. When not set for files in a shared drive, at most 100 results will be returned. When not set for files that are not in a shared drive, the entire list will be returned.
            /// </summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>
            /// The token for continuing a previous list request on the next page. This should be set to the value of 'nextPageToken' from the previous response.
            /// </summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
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
            /// Whether the requesting application supports both My Drives and shared drives.
            /// </summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>
            /// Deprecated use supportsAllDrives instead.
            /// </summary>
            [QueryParameter("supportsTeamDrives")]
            public bool? SupportsTeamDrives { get; set; }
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
            /// Issue the request as a domain administrator; if set to true, then the requester will be granted access if the file ID parameter refers to a shared drive and the requester is an administrator of the domain to which the shared drive belongs.
            /// </summary>
            [QueryParameter("useDomainAdminAccess")]
            public bool? UseDomainAdminAccess { get; set; }
#nullable enable
#pragma warning disable CS1591
            /// <summary>
            /// The name "%24%2Exgafv" is the percent-encoded form used in the URL template. This
            /// shares it with XgafvAsGetXgafvQueryParameterType, so set only one of the two.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Returns the list of permissions for a file.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PermissionsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder.PermissionsRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Creates a permission for a file or shared drive. **Warning:** Concurrent permissions operations on the same file are not supported; only the last update is applied.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PermissionsRequestBuilderPostQueryParameters
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
#pragma warning disable CS1591
            /// <summary>
            /// This shares the "alt" key with AltAsPostAltQueryParameterType. Set only one of the
            /// two.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
#nullable restore
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>
            /// A plain text custom message to include in notification emails.
            /// </summary>
            [QueryParameter("emailMessage")]
            public string? EmailMessage { get; set; }
            /// <summary>
            /// Deprecated. Adding files to multiple folders is no longer supported. Use shortcuts instead.
            /// </summary>
            [QueryParameter("enforceSingleParent")]
            public bool? EnforceSingleParent { get; set; }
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
            /// This parameter only takes effect if the item is not in a shared drive and the request is attempting to transfer the ownership of the item. If set to `true`, the item is moved to the new owner's My Drive root folder and all prior parents removed. If set to `false`, parent-child relationships are unaffected.
            /// </summary>
            [QueryParameter("moveToNewOwnersRoot")]
            public bool? MoveToNewOwnersRoot { get; set; }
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
            /// Whether to send notification emails when sharing to users or groups. This parameter is ignored and an email is sent if the role is owner.
            /// </summary>
            [QueryParameter("sendNotificationEmail")]
            public bool? SendNotificationEmail { get; set; }
            /// <summary>
            /// Whether the requesting application supports both My Drives and shared drives.
            /// </summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>
            /// Deprecated use supportsAllDrives instead.
            /// </summary>
            [QueryParameter("supportsTeamDrives")]
            public bool? SupportsTeamDrives { get; set; }
            /// <summary>
            /// Whether to transfer ownership of the item to the user named in the permission.
            /// </summary>
            [QueryParameter("transferOwnership")]
            public bool? TransferOwnership { get; set; }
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
            /// Issue the request as a domain administrator; if set to true, then the requester will be granted access if the file ID parameter refers to a shared drive and the requester is an administrator of the domain to which the shared drive belongs.
            /// </summary>
            [QueryParameter("useDomainAdminAccess")]
            public bool? UseDomainAdminAccess { get; set; }
#nullable enable
#pragma warning disable CS1591
            /// <summary>
            /// This shares the encoded "%24%2Exgafv" key with XgafvAsPostXgafvQueryParameterType.
            /// Set only one of the two.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Creates a permission for a file or shared drive. **Warning:** Concurrent permissions operations on the same file are not supported; only the last update is applied.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PermissionsRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Permissions.PermissionsRequestBuilder.PermissionsRequestBuilderPostQueryParameters>
        {
        }
    }
}
