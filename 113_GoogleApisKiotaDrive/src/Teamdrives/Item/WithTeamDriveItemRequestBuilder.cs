using Google.Apis.Kiota;
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Teamdrives.Item {
    /// <summary>
    /// Builds and executes requests for operations under /teamdrives/{teamDriveId}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WithTeamDriveItemRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithTeamDriveItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/teamdrives/{teamDriveId}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*,useDomainAdminAccess*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithTeamDriveItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/teamdrives/{teamDriveId}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*,useDomainAdminAccess*}", rawUrl) {
        }
        /// <summary>
        /// Permanently deletes a Team Drive for which the user is an organizer. The Team Drive cannot contain any untrashed items.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder.WithTeamDriveItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The request is built first so query options and headers from the caller are in place
            // before the adapter sends it; nothing leaves the client until the adapter call below.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // "XXX" is a catch-all status pattern: any error response, whatever its code, is
            // parsed as a GoogleApiException and thrown, so callers only need to catch that one
            // type.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // A successful delete has no body to read, so the no-content send is used; the task
            // completes only after the server has answered, and any error status surfaces here as
            // the mapped exception.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets a Team Drive's metadata by ID.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Drive.Models.TeamDrive> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder.WithTeamDriveItemRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The caller's configuration may set Fields, which can make the returned TeamDrive
            // partial; unset properties on the result then mean "not requested", not "empty".
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Every error status maps to GoogleApiException through the "XXX" pattern, so a
            // missing drive or a refused request throws rather than returning null.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The response body is read through TeamDrive's factory; ConfigureAwait(false) keeps
            // the continuation off the caller's synchronization context, so blocking on this task
            // from a UI thread does not deadlock on it.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.TeamDrive>(requestInfo, global::Google.Apis.Kiota.Drive.Models.TeamDrive.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates a Team Drive's metadata
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.ArgumentNullException">body cannot be null</exception>
        public async Task<global::Google.Apis.Kiota.Drive.Models.TeamDrive> PatchAsync(global::Google.Apis.Kiota.Drive.Models.TeamDrive body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder.WithTeamDriveItemRequestBuilderPatchQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The null check runs before any request is built, so a missing body fails at once
            // with ArgumentNullException and no network call is made.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The body is serialized into the request here; changes made to the TeamDrive object
            // after this point are not sent.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            // As with the other calls, "XXX" sends every error status to GoogleApiException, so a
            // rejected update throws instead of returning the unchanged drive.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The server answers with the updated TeamDrive, which is returned in place of the
            // body that was sent.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.TeamDrive>(requestInfo, global::Google.Apis.Kiota.Drive.Models.TeamDrive.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Permanently deletes a Team Drive for which the user is an organizer. The Team Drive cannot contain any untrashed items.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder.WithTeamDriveItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default) {
            // The URL template and path parameters come from this builder, so teamDriveId must
            // already be in PathParameters or the expanded URL lacks the drive id.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, so a caller-supplied Accept header
            // stays, because TryAdd does not overwrite an existing value.
            requestInfo.Configure(requestConfiguration);
            // JSON is asked for even though a delete has no success body, so that error responses
            // come back in a form GoogleApiException can parse.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets a Team Drive's metadata by ID.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder.WithTeamDriveItemRequestBuilderGetQueryParameters>> requestConfiguration = default) {
            // Built from the same template and parameters as the delete, so the two differ only in
            // HTTP method and query options type.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Query options set by the caller are expanded into the template's optional query
            // list; options left null are dropped from the URL.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header the caller already set in the configuration.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates a Team Drive's metadata
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <exception cref="global::System.ArgumentNullException">body cannot be null</exception>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Drive.Models.TeamDrive body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder.WithTeamDriveItemRequestBuilderPatchQueryParameters>> requestConfiguration = default) {
            // Repeated here because this method is public and can be called without PatchAsync,
            // which already checked the body.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // PATCH sends only the properties set on the body, so fields left null on the
            // TeamDrive are left as they are on the server.
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            // Configuration is applied before the content is set, so the caller's headers cannot
            // override the JSON content type set below.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves a caller-supplied Accept header in place.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The adapter's serializer writes the body as JSON and sets the matching content type;
            // this needs the adapter to have a JSON serialization factory registered.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder WithUrl(string rawUrl) {
            // Only the request adapter carries over; the path parameters of this builder are
            // dropped, so rawUrl must already hold the full address and any query string.
            return new global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder(rawUrl, RequestAdapter);
        }
        #pragma warning disable CS1591
        /// <summary>
        /// Permanently deletes a Team Drive for which the user is an organizer. The Team Drive cannot contain any untrashed items.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTeamDriveItemRequestBuilderDeleteQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            /// <remarks>
            /// This property is deprecated use <see cref="AltAsDeleteAltQueryParameterType"/> instead.
            /// </remarks>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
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
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// An opaque string that represents a user for quota purposes. Must not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media.
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            /// <remarks>
            /// This property is deprecated use <see cref="XgafvAsDeleteXgafvQueryParameterType"/> instead.
            /// </remarks>
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
        }
        #pragma warning restore CS1591
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTeamDriveItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder.WithTeamDriveItemRequestBuilderDeleteQueryParameters> {
        }
        #pragma warning disable CS1591
        /// <summary>
        /// Gets a Team Drive's metadata by ID.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTeamDriveItemRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            /// <remarks>
            /// This property is deprecated use <see cref="AltAsGetAltQueryParameterType"/> instead.
            /// </remarks>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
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
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// An opaque string that represents a user for quota purposes. Must not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media.
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// Issue the request as a domain administrator; if set to true, then the requester will be granted access if they are an administrator of the domain to which the Team Drive belongs.
            /// </summary>
            [QueryParameter("useDomainAdminAccess")]
            public bool? UseDomainAdminAccess { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            /// <remarks>
            /// This property is deprecated use <see cref="XgafvAsGetXgafvQueryParameterType"/> instead.
            /// </remarks>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        #pragma warning restore CS1591
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTeamDriveItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder.WithTeamDriveItemRequestBuilderGetQueryParameters> {
        }
        #pragma warning disable CS1591
        /// <summary>
        /// Updates a Team Drive's metadata
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTeamDriveItemRequestBuilderPatchQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            /// <remarks>
            /// This property is deprecated use <see cref="AltAsPatchAltQueryParameterType"/> instead.
            /// </remarks>
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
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
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// An opaque string that represents a user for quota purposes. Must not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media.
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// Issue the request as a domain administrator; if set to true, then the requester will be granted access if they are an administrator of the domain to which the Team Drive belongs.
            /// </summary>
            [QueryParameter("useDomainAdminAccess")]
            public bool? UseDomainAdminAccess { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            /// <remarks>
            /// This property is deprecated use <see cref="XgafvAsPatchXgafvQueryParameterType"/> instead.
            /// </remarks>
            [Obsolete("This property is deprecated, use XgafvAsPatchXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PatchXgafvQueryParameterType? XgafvAsPatchXgafvQueryParameterType { get; set; }
        }
        #pragma warning restore CS1591
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithTeamDriveItemRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Teamdrives.Item.WithTeamDriveItemRequestBuilder.WithTeamDriveItemRequestBuilderPatchQueryParameters> {
        }
    }
}
