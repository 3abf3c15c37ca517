#pragma warning disable CS0618
using Google.Apis.Kiota.People.Models;
using Google.Apis.Kiota.People.V1.People.Item.Connections;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.People.V1.People.Item.Connections {
    /// <summary>
    /// Builds and executes requests for operations under /v1/people/{peopleId}/connections
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ConnectionsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.People.Item.Connections.ConnectionsRequestBuilder"/> and sets the default
        /// values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ConnectionsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people/{peopleId}/connections{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,personFields*,prettyPrint*,quotaUser*,requestMask%2EincludeField*,requestSyncToken*,sortOrder*,sources*,syncToken*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.People.Item.Connections.ConnectionsRequestBuilder"/> and sets the default
        /// values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ConnectionsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people/{peopleId}/connections{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,personFields*,prettyPrint*,quotaUser*,requestMask%2EincludeField*,requestSyncToken*,sortOrder*,sources*,syncToken*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Provides a list of the authenticated user's contacts. The request throws a 400 error if 'personFields' is not specified.
        /// </summary>
        /// <returns>A Task&lt;ListConnectionsResponse&gt;</returns>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#pragma warning disable CS1591
        public async Task<global::Google.Apis.Kiota.People.Models.ListConnectionsResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.Item.Connections.ConnectionsRequestBuilder.ConnectionsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
#pragma warning restore CS1591
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.ListConnectionsResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.ListConnectionsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Provides a list of the authenticated user's contacts. The request throws a 400 error if 'personFields' is not specified.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#pragma warning disable CS1591
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.Item.Connections.ConnectionsRequestBuilder.ConnectionsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
#pragma warning restore CS1591
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns><see cref="global::Google.Apis.Kiota.People.V1.People.Item.Connections.ConnectionsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public ConnectionsRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.People.V1.People.Item.Connections.ConnectionsRequestBuilder(rawUrl, RequestAdapter);
        }
        #pragma warning disable CS1591
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ConnectionsRequestBuilderGetQueryParameters 
        #pragma warning restore CS1591
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
#if NET5_0_OR_GREATER
            [QueryParameter("access_token")]
#else
            [QueryParameter("access_token")]
#endif
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
#if NET5_0_OR_GREATER
            [global::System.Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
#endif
#if NET5_0_OR_GREATER
            [QueryParameter("alt")]
#else
            [QueryParameter("alt")]
#endif
            public string? Alt { get; set; }
#nullable restore
#if !NETSTANDARD2_1
            /// <summary>Data format for response.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("alt")]
#else
            [QueryParameter("alt")]
#endif
            public global::Google.Apis.Kiota.People.V1.People.Item.Connections.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
#endif
            /// <summary>JSONP</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("callback")]
#else
            [QueryParameter("callback")]
#endif
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("fields")]
#else
            [QueryParameter("fields")]
#endif
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("key")]
#else
            [QueryParameter("key")]
#endif
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("oauth_token")]
#else
            [QueryParameter("oauth_token")]
#endif
            public string? OauthToken { get; set; }
            /// <summary>Optional. The number of connections to include in the response. Valid values are between 1 and 1000, inclusive. Defaults to 100.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("pageSize")]
#else
            [QueryParameter("pageSize")]
#endif
            public int? PageSize { get; set; }
            /// <summary>Optional. A page token, received from a previous `ListConnections` call. Provide this to retrieve the subsequent page.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("pageToken")]
#else
            [QueryParameter("pageToken")]
#endif
            public string? PageToken { get; set; }
            /// <summary>Required. A field mask to restrict which fields on each person are returned. Multiple fields can be specified by separating them with commas. Valid values are: * addresses * ageRanges * biographies * birthdays * calendarUrls * clientData * coverPhotos * emailAddresses * events * externalIds * genders * imClients * interests * locales * locations * memberships * metadata * miscKeywords * names * nicknames * occupations * organizations * phoneNumbers * photos * relations * sipAddresses * skills * urls * userDefined</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("personFields")]
#else
            [QueryParameter("personFields")]
#endif
            public string? PersonFields { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("prettyPrint")]
#else
            [QueryParameter("prettyPrint")]
#endif
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("quotaUser")]
#else
            [QueryParameter("quotaUser")]
#endif
            public string? QuotaUser { get; set; }
            /// <summary>This mask is deprecated and not used.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("requestMask%2EincludeField")]
#else
            [QueryParameter("requestMask%2EincludeField")]
#endif
            public string? RequestMaskIncludeField { get; set; }
            /// <summary>Optional. Whether the response should include 'next_sync_token', which can be used to get updated members since thelast request. It takes precedence over 'sync_token'.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("requestSyncToken")]
#else
            [QueryParameter("requestSyncToken")]
#endif
            public bool? RequestSyncToken { get; set; }
            /// <summary>Optional. The order in which the connections should be sorted. Defaults to `LAST_MODIFIED_DESCENDING`.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("sortOrder")]
#else
            [QueryParameter("sortOrder")]
#endif
            public string? SortOrder { get; set; }
            /// <summary>Optional. A mask of which source types to return. Defaults to READ_SOURCE_TYPE_PROFILE and READ_SOURCE_TYPE_CONTACT.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("sources")]
#else
            [QueryParameter("sources")]
#endif
            public string? Sources { get; set; }
            /// <summary>Optional. A sync token, received from a previous `ListConnections` call. Provide this to retrieve only the resources changed since the last request. If syncToken is specified, sortOrder should be unspecified. If the syncToken expires after 7 days, then the request will fail with HTTP status code 410. In the case of such a failure, a new request must be made for this collection without specifying a sync token. A sync token also becomes invalidated when an account is transferred.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("syncToken")]
#else
            [QueryParameter("syncToken")]
#endif
            public string? SyncToken { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("upload_protocol")]
#else
            [QueryParameter("upload_protocol")]
#endif
            public string? UploadProtocol { get; set; }
            /// <summary>Upload type. Must be "resumable" or "multipart".</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("uploadType")]
#else
            [QueryParameter("uploadType")]
#endif
            public string? UploadType { get; set; }
#nullable enable
            /// <summary>V1 error format.</summary>
#if NET5_0_OR_GREATER
            [global::System.Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
#endif
#if NET5_0_OR_GREATER
            [QueryParameter("%24%2Exgafv")]
#else
            [QueryParameter("%24%2Exgafv")]
#endif
            public string? Xgafv { get; set; }
#nullable restore
#if !NETSTANDARD2_1
            /// <summary>V1 error format.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("%24%2Exgafv")]
#else
            [QueryParameter("%24%2Exgafv")]
#endif
            public global::Google.Apis.Kiota.People.V1.People.Item.Connections.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#endif
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ConnectionsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.Item.Connections.ConnectionsRequestBuilder.ConnectionsRequestBuilderGetQueryParameters>
        {
        }
    }
}
