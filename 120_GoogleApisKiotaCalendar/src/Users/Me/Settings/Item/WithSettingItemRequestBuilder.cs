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
namespace Google.Apis.Kiota.Calendar.Users.Me.Settings.Item
{
    /// <summary>
    /// Builds and executes requests for operations under \users\me\settings\{setting}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WithSettingItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithSettingItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/users/me/settings/{setting}{?alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithSettingItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/users/me/settings/{setting}{?alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Returns a single user setting.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Setting?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder.WithSettingItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // This item template has no maxResults, pageToken or syncToken, since a single setting
            // is not paged.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Any 4xx or 5xx status ("XXX") is deserialized into GoogleApiException and thrown.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // This returns null when the response body is empty.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Setting>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Setting.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns a single user setting.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder.WithSettingItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // PathParameters must already hold "setting", normally set by the settings indexer;
            // otherwise the {setting} part of the template has no value.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // A caller-configured Accept header is kept; JSON is added only when none is set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL must already name the setting, because the path parameters, including
            // "setting", are not used.
            return new global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Returns a single user setting.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithSettingItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.WithSettingItemRequestBuilder.WithSettingItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Returns a single user setting.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithSettingItemRequestBuilderGetQueryParameters 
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
            public global::Google.Apis.Kiota.Calendar.Users.Me.Settings.Item.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Deprecated. Please use quotaUser instead.
            /// </summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
    }
}
