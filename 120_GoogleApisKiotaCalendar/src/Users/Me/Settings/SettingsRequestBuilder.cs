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
namespace Google.Apis.Kiota.Calendar.Users.Me.Settings
{
    /// <summary>
    /// Builds and executes requests for operations under \users\me\settings
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class SettingsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The watch property</summary>
        public global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder Watch
        {
            // Watch takes the parent's path parameters unchanged, so it needs no setting key.
            get => new global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Watch.WatchRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Calendar.Users.Me.Settings.Item collection
        /// </summary>
        /// <param name="position">Unique identifier of the item</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder this[string position]
        {
            get
            {
                // The parameters are copied so that adding "setting" does not change this
                // builder's own dictionary, which other indexer calls reuse.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Add throws if "setting" is already present, so an inherited path parameter with
                // that name would make the indexer fail. The value fills {setting} in the item
                // template.
                urlTplParams.Add("setting", position);
                return new global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SettingsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/users/me/settings{?alt*,fields*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,syncToken*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SettingsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/users/me/settings{?alt*,fields*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,syncToken*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Returns all user settings for the authenticated user.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Settings?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder.SettingsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Query parameters and headers come from the caller's configuration. The Accept header
            // is added afterwards, so a caller-set Accept stays.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // "XXX" maps every 4xx and 5xx status to GoogleApiException, so any error status is
            // raised as that one exception type.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The result is nullable because an empty response body yields null rather than a
            // Settings instance.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Settings>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Settings.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns all user settings for the authenticated user.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder.SettingsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // UrlTemplate includes the optional query expansions, so only query parameters the
            // caller sets show up in the URL.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves a caller-supplied Accept header in place and only fills in JSON when
            // none was given.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL replaces the template outright, so path parameters and the query options
            // set on this builder are dropped.
            return new global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Returns all user settings for the authenticated user.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class SettingsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder.SettingsRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Returns all user settings for the authenticated user.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class SettingsRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Calendar.Users.Me.Settings.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            /// Maximum number of entries returned on one result page. By default the value is 100 entries. The page size can never be larger than 250 entries.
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
            /// Token obtained from the nextSyncToken field returned on the last page of results from the previous list request. It makes the result of this list request contain only entries that have changed since then. If the syncToken expires, the server will respond with a 410 GONE response code and the client should clear its storage and perform a full synchronization without any syncToken. Learn more about incremental synchronization. Optional. The default is to return all entries.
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
