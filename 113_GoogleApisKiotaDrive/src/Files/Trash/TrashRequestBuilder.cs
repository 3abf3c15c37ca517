using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Trash {
    /// <summary>
    /// Builds and executes requests for operations under \files\trash
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class TrashRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new <see cref="TrashRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public TrashRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/trash{?%24%2Exgafv*,access_token*,alt*,callback*,driveId*,enforceSingleParent*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="TrashRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public TrashRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/trash{?%24%2Exgafv*,access_token*,alt*,callback*,driveId*,enforceSingleParent*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Permanently deletes all of the user's trashed files.
        /// </summary>
        /// <returns>A Task</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task DeleteAsync(Action<RequestConfiguration<TrashRequestBuilder.TrashRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // This path takes no path parameter for a file. The request targets the whole trash,
            // or a shared drive's trash when DriveId is set in the query.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // The "XXX" key catches every 4xx or 5xx status and throws it as GoogleApiException,
            // so a failed delete never completes silently.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
            {
"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue
            },
        };
            // No response body is read. Success is signalled only by the task completing without
            // an exception. The deletion is permanent, so retrying after a timeout may act on an
            // already emptied trash.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Permanently deletes all of the user's trashed files.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<TrashRequestBuilder.TrashRequestBuilderDeleteQueryParameters>>? requestConfiguration = default) {
            // DELETE is sent with no body. Everything the server needs comes from the expanded
            // query string.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // The caller's configuration is applied first, so the next line keeps any Accept
            // header the caller supplied.
            requestInfo.Configure(requestConfiguration);
            // Accept is still set to JSON even though no content is expected, so that an error
            // body can be parsed into GoogleApiException.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <returns>A <see cref="TrashRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public TrashRequestBuilder WithUrl(string rawUrl) {
            // The raw URL is used as is. Query settings such as DriveId are not added, so the
            // target trash is whatever the URL itself names.
            return new TrashRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Permanently deletes all of the user's trashed files.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class TrashRequestBuilderDeleteQueryParameters {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// This property shares "alt" with AltAsDeleteAltQueryParameterType. Set just one of
            /// the two.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>If set, empties the trash of the provided shared drive.</summary>
            [QueryParameter("driveId")]
            public string? DriveId { get; set; }
            /// <summary>Deprecated: If an item is not in a shared drive and its last parent is deleted but the item itself is not, the item will be placed under its owner's root.</summary>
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
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// This property shares its encoded query name with
            /// XgafvAsDeleteXgafvQueryParameterType. Set just one of the two, and keep the name
            /// identical to the template entry.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class TrashRequestBuilderDeleteRequestConfiguration : RequestConfiguration<TrashRequestBuilder.TrashRequestBuilderDeleteQueryParameters> {
        }
    }
}
