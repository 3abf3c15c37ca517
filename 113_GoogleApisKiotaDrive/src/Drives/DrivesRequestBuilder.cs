using Google.Apis.Kiota.Drive.Drives.Item;
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Drives {
    /// <summary>
    /// Builds and executes requests for operations under \drives
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class DrivesRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Drive.drives.item collection
        /// </summary>
        /// <param name="position">Unique identifier of the item</param>
        /// <returns>A <see cref="WithDriveItemRequestBuilder"/></returns>
        public WithDriveItemRequestBuilder this[string position]
        {
            get
            {
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                urlTplParams.Add("driveId", position);
                return new WithDriveItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="DrivesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DrivesRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/drives?requestId={requestId}{&%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,q*,quotaUser*,uploadType*,upload_protocol*,useDomainAdminAccess*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="DrivesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DrivesRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/drives?requestId={requestId}{&%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,q*,quotaUser*,uploadType*,upload_protocol*,useDomainAdminAccess*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists the user's shared drives.
        /// Find more info here: <a href="https://developers.google.com/drive/api/reference/rest/v3/drives/list" />
        /// </summary>
        /// <returns>A <see cref="DriveList"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<DriveList?> GetAsync(Action<RequestConfiguration<DrivesRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>{
                {"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            return await RequestAdapter.SendAsync<DriveList>(requestInfo, DriveList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a new shared drive.
        /// Find more info here: <a href="https://developers.google.com/drive/api/reference/rest/v3/drives/create" />
        /// </summary>
        /// <returns>A <see cref="Models.Drive"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<Models.Drive?> PostAsync(Models.Drive body, Action<RequestConfiguration<DrivesRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>{
                {"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            return await RequestAdapter.SendAsync<Models.Drive>(requestInfo, Models.Drive.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists the user's shared drives.
        /// Find more info here: <a href="https://developers.google.com/drive/api/reference/rest/v3/drives/list" />
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<DrivesRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, "{+baseurl}/drives{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,q*,quotaUser*,uploadType*,upload_protocol*,useDomainAdminAccess*}", PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Creates a new shared drive.
        /// Find more info here: <a href="https://developers.google.com/drive/api/reference/rest/v3/drives/create" />
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(Models.Drive body, Action<RequestConfiguration<DrivesRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, "{+baseurl}/drives?requestId={requestId}{&%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="DrivesRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public DrivesRequestBuilder WithUrl(string rawUrl)
        {
            return new DrivesRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists the user's shared drives.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        #pragma warning disable CS1591
        public class DrivesRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Xgafv { get; set; }
#else
            public string Xgafv { get; set; }
#endif
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
#if NETSTANDARD2_1_OR_GREATER
            public string? AccessToken { get; set; }
#else
            public string AccessToken { get; set; }
#endif
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Alt { get; set; }
#else
            public string Alt { get; set; }
#endif
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Callback { get; set; }
#else
            public string Callback { get; set; }
#endif
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Fields { get; set; }
#else
            public string Fields { get; set; }
#endif
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Key { get; set; }
#else
            public string Key { get; set; }
#endif
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
#if NETSTANDARD2_1_OR_GREATER
            public string? OauthToken { get; set; }
#else
            public string OauthToken { get; set; }
#endif
            /// <summary>
            /// Maximum number of shared drives to return per page.
            /// </summary>
            [QueryParameter("pageSize")]
#if NETSTANDARD2_1_OR_GREATER
            public int? PageSize { get; set; }
#else
            public int? PageSize { get; set; }
#endif
            /// <summary>
            /// Page token for shared drives.
            /// </summary>
            [QueryParameter("pageToken")]
#if NETSTANDARD2_1_OR_GREATER
            public string? PageToken { get; set; }
#else
            public string PageToken { get; set; }
#endif
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
#if NETSTANDARD2_1_OR_GREATER
            public bool? PrettyPrint { get; set; }
#else
            public bool? PrettyPrint { get; set; }
#endif
            /// <summary>
            /// Query string for searching shared drives.
            /// </summary>
            [QueryParameter("q")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Q { get; set; }
#else
            public string Q { get; set; }
#endif
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
#if NETSTANDARD2_1_OR_GREATER
            public string? QuotaUser { get; set; }
#else
            public string QuotaUser { get; set; }
#endif
            /// <summary>
            /// Upload protocol for media (e.g. "raw", "multipart").
            /// </summary>
            [QueryParameter("upload_protocol")]
#if NETSTANDARD2_1_OR_GREATER
            public string? UploadProtocol { get; set; }
#else
            public string UploadProtocol { get; set; }
#endif
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
#if NETSTANDARD2_1_OR_GREATER
            public string? UploadType { get; set; }
#else
            public string UploadType { get; set; }
#endif
            /// <summary>
            /// Issue the request as a domain administrator; if set to true, then all shared drives of the domain in which the requester is an administrator are returned.
            /// </summary>
            [QueryParameter("useDomainAdminAccess")]
#if NETSTANDARD2_1_OR_GREATER
            public bool? UseDomainAdminAccess { get; set; }
#else
            public bool? UseDomainAdminAccess { get; set; }
#endif
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class DrivesRequestBuilderGetRequestConfiguration : RequestConfiguration<DrivesRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Creates a new shared drive.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        #pragma warning disable CS1591
        public class DrivesRequestBuilderPostQueryParameters 
        {
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Xgafv { get; set; }
#else
            public string Xgafv { get; set; }
#endif
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
#if NETSTANDARD2_1_OR_GREATER
            public string? AccessToken { get; set; }
#else
            public string AccessToken { get; set; }
#endif
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Alt { get; set; }
#else
            public string Alt { get; set; }
#endif
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Callback { get; set; }
#else
            public string Callback { get; set; }
#endif
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Fields { get; set; }
#else
            public string Fields { get; set; }
#endif
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
#if NETSTANDARD2_1_OR_GREATER
            public string? Key { get; set; }
#else
            public string Key { get; set; }
#endif
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
#if NETSTANDARD2_1_OR_GREATER
            public string? OauthToken { get; set; }
#else
            public string OauthToken { get; set; }
#endif
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
#if NETSTANDARD2_1_OR_GREATER
            public bool? PrettyPrint { get; set; }
#else
            public bool? PrettyPrint { get; set; }
#endif
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
#if NETSTANDARD2_1_OR_GREATER
            public string? QuotaUser { get; set; }
#else
            public string QuotaUser { get; set; }
#endif
            /// <summary>
            /// An ID, such as a random UUID, which uniquely identifies this user's request for idempotent creation of a shared drive. A repeated request by the same user and with the same request ID will avoid creating duplicates by attempting to create the same shared drive. If the shared drive already exists a 409 error will be returned.
            /// </summary>
            [QueryParameter("requestId")]
#if NETSTANDARD2_1_OR_GREATER
            public string? RequestId { get; set; }
#else
            public string RequestId { get; set; }
#endif
            /// <summary>
            /// Upload protocol for media (e.g. "raw", "multipart").
            /// </summary>
            [QueryParameter("upload_protocol")]
#if NETSTANDARD2_1_OR_GREATER
            public string? UploadProtocol { get; set; }
#else
            public string UploadProtocol { get; set; }
#endif
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
#if NETSTANDARD2_1_OR_GREATER
            public string? UploadType { get; set; }
#else
            public string UploadType { get; set; }
#endif
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class DrivesRequestBuilderPostRequestConfiguration : RequestConfiguration<DrivesRequestBuilderPostQueryParameters>
        {
        }
    }
}
