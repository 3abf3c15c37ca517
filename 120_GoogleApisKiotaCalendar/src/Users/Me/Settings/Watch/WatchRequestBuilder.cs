using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Calendar.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch
{
    /// <summary>
    /// Builds and executes requests for operations under \users\me\settings\watch
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WatchRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WatchRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/users/me/settings/watch{?alt*,fields*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,syncToken*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WatchRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/users/me/settings/watch{?alt*,fields*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,syncToken*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Watch for changes to Settings resources.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Channel?> PostAsync(global::Google.Apis.Kiota.Calendar.Models.Channel body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // A null body is rejected before any request is built, so nothing is sent without a
            // channel.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // Building the request goes through the same null check, so callers who only build the
            // request get the same guard.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // "XXX" catches every 4xx and 5xx status and raises it as GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The reply is read as a Channel, which describes the subscription the server created.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Channel>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Channel.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Watch for changes to Settings resources.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Calendar.Models.Channel body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // This is a POST to the watch path. Query options come from the same template as the
            // GET on settings.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // The Accept header is set before the body is attached; TryAdd keeps any Accept header
            // the caller configured.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The channel is serialized as JSON through the adapter's serialization writer and
            // becomes the request body.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL bypasses the template, so path parameters and query options on this
            // builder do not apply. Only the adapter is kept.
            return new global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Watch for changes to Settings resources.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WatchRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>
        {
        }
        /// <summary>
        /// Watch for changes to Settings resources.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WatchRequestBuilderPostQueryParameters 
        {
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// Maximum number of entries returned on one result page. If the number of entries in the result set exceeds the maximum result size, then the response body will contain a nextPageToken that can be used to request a next page of results. Learn more.
            /// </summary>
            [QueryParameter("maxResults")]
            public int? MaxResults { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Token specifying which result page to return.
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
            /// Token obtained from the nextSyncToken field returned on the last page of results from the previous list request. It makes the result of this list request contain only entries that have changed since then. All entries deleted since the previous list request will always be in the result set and it is not allowed to set showDeleted to False.
            ///If the syncToken expires, the server will respond with a 410 GONE response code and the client should clear its storage and perform a full synchronization without any syncToken.
            ///Learn more about incremental synchronization.
            ///Optional. The default is to return all entries.
            /// </summary>
            [QueryParameter("syncToken")]
            public string? SyncToken { get; set; }
            /// <summary>
            /// Deprecated. Please use quotaUser instead.
            /// </summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
    }
}
