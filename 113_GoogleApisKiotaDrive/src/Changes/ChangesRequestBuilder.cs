using Google.Apis.Kiota.Drive.Changes.StartPageToken;
using Google.Apis.Kiota.Drive.Changes.Watch;
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Changes
{
    /// <summary>
    /// Builds and executes requests for operations under \changes
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class ChangesRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// The startPageToken property
        /// </summary>
        public StartPageTokenRequestBuilder StartPageToken
        {
            get => new StartPageTokenRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// The watch property
        /// </summary>
        public WatchRequestBuilder Watch
        {
            get => new WatchRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="Google.Apis.Kiota.Drive.Changes.ChangesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ChangesRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/changes?pageToken={pageToken}{&%24%2Exgafv*,access_token*,alt*,callback*,driveId*,fields*,includeCorpusRemovals*,includeItemsFromAllDrives*,includeLabels*,includePermissionsForView*,includeRemoved*,includeTeamDriveItems*,key*,oauth_token*,pageSize*,prettyPrint*,quotaUser*,restrictToMyDrive*,spaces*,supportsAllDrives*,supportsTeamDrives*,teamDriveId*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="Google.Apis.Kiota.Drive.Changes.ChangesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ChangesRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/changes?pageToken={pageToken}{&%24%2Exgafv*,access_token*,alt*,callback*,driveId*,fields*,includeCorpusRemovals*,includeItemsFromAllDrives*,includeLabels*,includePermissionsForView*,includeRemoved*,includeTeamDriveItems*,key*,oauth_token*,pageSize*,prettyPrint*,quotaUser*,restrictToMyDrive*,spaces*,supportsAllDrives*,supportsTeamDrives*,teamDriveId*,uploadType*,upload_protocol*}", rawUrl)
        {
        }

        /// <summary>
        /// Lists the changes for a user or shared drive.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<ChangeList?> GetAsync(Action<RequestConfiguration<ChangesRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<ChangeList>(requestInfo, Google.Apis.Kiota.Drive.Models.ChangeList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Lists the changes for a user or shared drive.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<ChangesRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }

        /// <summary>
        /// Returns a request builder with the provided arguments
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public ChangesRequestBuilder WithUrl(string rawUrl)
        {
            return new ChangesRequestBuilder(rawUrl, RequestAdapter);
        }

        /// <summary>
        /// Lists the changes for a user or shared drive.
        /// </summary>
        [GeneratedCode("Kiota", "1.0.0")]
        public partial class ChangesRequestBuilderGetQueryParameters
        {
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
#nullable enable
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>The shared drive from which changes are returned. If specified the change IDs will be reflective of the shared drive; use the combined drive ID and change ID as an identifier.</summary>
            [QueryParameter("driveId")]
            public string? DriveId { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>Whether changes should include the file resource if the file is still accessible by the user at the time of the request, even when a file was removed from the list of changes and there will be no further change entries for this file.</summary>
            [QueryParameter("includeCorpusRemovals")]
            public bool? IncludeCorpusRemovals { get; set; }
            /// <summary>Whether both My Drive and shared drive items should be included in results.</summary>
            [QueryParameter("includeItemsFromAllDrives")]
            public bool? IncludeItemsFromAllDrives { get; set; }
            /// <summary>A comma-separated list of IDs of labels to include in the labelInfo part of the response.</summary>
            [QueryParameter("includeLabels")]
            public string? IncludeLabels { get; set; }
            /// <summary>Specifies which additional view's permissions to include in the response. Only &apos;published&apos; is supported.</summary>
            [QueryParameter("includePermissionsForView")]
            public string? IncludePermissionsForView { get; set; }
            /// <summary>Whether to include changes indicating that items have left the view of the changes list, for example by deletion or lost access.</summary>
            [QueryParameter("includeRemoved")]
            public bool? IncludeRemoved { get; set; }
            /// <summary>Deprecated: Use `includeItemsFromAllDrives` instead.</summary>
            [QueryParameter("includeTeamDriveItems")]
            public bool? IncludeTeamDriveItems { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>The maximum number of changes to return per page.</summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>The token for continuing a previous list request on the next page. This should be set to the value of &apos;nextPageToken&apos; from the previous response or to the response from the getStartPageToken method.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Whether to restrict the results to changes inside the My Drive hierarchy. This omits changes to files such as those in the Application Data folder or shared files which have not been added to My Drive.</summary>
            [QueryParameter("restrictToMyDrive")]
            public bool? RestrictToMyDrive { get; set; }
            /// <summary>A comma-separated list of spaces to query. Supported values are &apos;drive&apos;, &apos;appDataFolder&apos; and &apos;photos&apos;.</summary>
            [QueryParameter("spaces")]
            public string? Spaces { get; set; }
            /// <summary>Whether the requesting application supports both My Drives and shared drives.</summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>Deprecated: Use `supportsAllDrives` instead.</summary>
            [QueryParameter("supportsTeamDrives")]
            public bool? SupportsTeamDrives { get; set; }
            /// <summary>Deprecated: Use `driveId` instead.</summary>
            [QueryParameter("teamDriveId")]
            public string? TeamDriveId { get; set; }
            /// <summary>Upload protocol for media (e.g. &quot;raw&quot;, &quot;multipart&quot;).</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>The type of upload request to the service</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [GeneratedCode("Kiota", "1.0.0")]
        public partial class ChangesRequestBuilderGetRequestConfiguration : RequestConfiguration<ChangesRequestBuilderGetQueryParameters>
        {
        }
    }
}
