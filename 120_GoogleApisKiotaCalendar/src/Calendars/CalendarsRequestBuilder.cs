using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Google.Apis.Kiota.Calendar.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using System.Threading;
using Google.Apis.Kiota.Calendar.Calendars.Item;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Calendar.Calendars {
    /// <summary>
    /// Builds and executes requests for operations under /calendars
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class CalendarsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Calendar.calendars.item collection
        /// </summary>
        /// <param name="position">The identifier of the target resource.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder this[string position]
        {
            get
            {
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                urlTplParams.Add("calendarId", position);
                return new global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CalendarsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars{?alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CalendarsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars{?alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Creates a secondary calendar.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Calendar"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.ArgumentNullException">throws an ArgumentNullException</exception>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Calendar?> PostAsync(global::Google.Apis.Kiota.Calendar.Models.Calendar body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder.CalendarsRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Calendar>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Calendar.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a secondary calendar.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException">throws an ArgumentNullException</exception>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Calendar.Models.Calendar body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder.CalendarsRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Creates a secondary calendar.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class CalendarsRequestBuilderPostQueryParameters
        {
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
            public string? Alt { get; set; }
#nullable restore
#else
            public string Alt { get; set; }
#endif
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public Google.Apis.Kiota.Calendar.Calendars.PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
            public string? Fields { get; set; }
#nullable restore
#else
            public string Fields { get; set; }
#endif
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
            public string? Key { get; set; }
#nullable restore
#else
            public string Key { get; set; }
#endif
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
            public string? OauthToken { get; set; }
#nullable restore
#else
            public string OauthToken { get; set; }
#endif
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
            public string? QuotaUser { get; set; }
#nullable restore
#else
            public string QuotaUser { get; set; }
#endif
            /// <summary>
            /// IP address of the site where the request originates. Use this if you want to enforce per-user limits.
            /// </summary>
            [QueryParameter("userIp")]
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
            public string? UserIp { get; set; }
#nullable restore
#else
            public string UserIp { get; set; }
#endif
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class CalendarsRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder.CalendarsRequestBuilderPostQueryParameters>
        {
        }
    }
}
