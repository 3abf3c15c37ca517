#pragma warning disable CS0618
using Google.Apis.Kiota.Calendar.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd
{
    /// <summary>
    /// Builds and executes requests for operations under \calendars\{calendarId}\events\quickAdd
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class QuickAddRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd.QuickAddRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public QuickAddRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/quickAdd?text={text}{&alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,sendNotifications*,sendUpdates*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd.QuickAddRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public QuickAddRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/quickAdd?text={text}{&alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,sendNotifications*,sendUpdates*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Creates an event based on a simple text string.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Event"/></returns>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Event?> PostAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd.QuickAddRequestBuilder.QuickAddRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToPostRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Event>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Event.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates an event based on a simple text string.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd.QuickAddRequestBuilder.QuickAddRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns the <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd.QuickAddRequestBuilder"/> when provided with a URL.
        /// </summary>
        /// <returns>The <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd.QuickAddRequestBuilder"/>.</returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd.QuickAddRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd.QuickAddRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Creates an event based on a simple text string.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class QuickAddRequestBuilderPostQueryParameters 
#pragma warning restore CS1591
        {
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [System.Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable restore
#else
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [System.Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string Alt { get; set; }
#endif
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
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
#nullable restore
#else
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string Fields { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string Key { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string OauthToken { get; set; }
#endif
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
            /// <summary>
            /// Available to administrators only. Apply a quota on the requests based on the quota user field.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
#nullable restore
#else
            /// <summary>
            /// Available to administrators only. Apply a quota on the requests based on the quota user field.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string QuotaUser { get; set; }
#endif
            /// <summary>
            /// Whether to send notifications about the creation of the event.. Optional. The default is False.
            /// </summary>
            [QueryParameter("sendNotifications")]
            public bool? SendNotifications { get; set; }
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
            /// <summary>
            /// Guests who should receive notifications about the creation of the new event.
            /// </summary>
            [QueryParameter("sendUpdates")]
            public string? SendUpdates { get; set; }
            /// <summary>
            /// Required. The text describing the event to be created.
            /// </summary>
            [QueryParameter("text")]
            public string? Text { get; set; }
            /// <summary>
            /// Deprecated. Please use quotaUser instead.
            /// </summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
#nullable restore
#else
            /// <summary>
            /// Guests who should receive notifications about the creation of the new event.
            /// </summary>
            [QueryParameter("sendUpdates")]
            public string SendUpdates { get; set; }
            /// <summary>
            /// Required. The text describing the event to be created.
            /// </summary>
            [QueryParameter("text")]
            public string Text { get; set; }
            /// <summary>
            /// Deprecated. Please use quotaUser instead.
            /// </summary>
            [QueryParameter("userIp")]
            public string UserIp { get; set; }
#endif
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class QuickAddRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.QuickAdd.QuickAddRequestBuilder.QuickAddRequestBuilderPostQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
