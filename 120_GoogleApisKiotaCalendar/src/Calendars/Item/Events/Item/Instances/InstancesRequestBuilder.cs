#pragma warning disable CS0618
using Google.Apis.Kiota.Calendar.Models;
using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances {
    /// <summary>
    /// Builds and executes requests for operations under \calendars\{calendarId}\events\{eventId}\instances
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class InstancesRequestBuilder : BaseRequestBuilder
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public InstancesRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/{eventId}/instances{?alt*,alwaysIncludeEmail*,fields*,key*,maxAttendees*,maxResults*,oauth_token*,originalStart*,pageToken*,prettyPrint*,quotaUser*,showDeleted*,timeMax*,timeMin*,timeZone*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public InstancesRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/{eventId}/instances{?alt*,alwaysIncludeEmail*,fields*,key*,maxAttendees*,maxResults*,oauth_token*,originalStart*,pageToken*,prettyPrint*,quotaUser*,showDeleted*,timeMax*,timeMin*,timeZone*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Returns instances of the specified recurring event.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Events"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Events?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder.InstancesRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Query parameters and headers from the caller's configuration are applied here, so
            // every option set in the delegate ends up in the request sent below.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key is a wildcard for any 4xx or 5xx status, so every error response from
            // the service is read as a GoogleApiException instead of being returned as a null
            // result.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The result is nullable because the adapter may return null when the response has no
            // body; callers have to check before using the event list.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Events>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Events.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns instances of the specified recurring event.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder.InstancesRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // The URL template expands calendarId and eventId from PathParameters, so both must be
            // present or the request goes to a malformed path. Query settings left null are
            // omitted from the URL.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, so a caller who sets Accept in the
            // delegate keeps their own value because TryAdd never overwrites it.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an existing Accept header in place and adds application/json only when
            // none is set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the adapter; path parameters and query settings of this
            // builder are dropped, and the raw URL is used as it stands.
            return new global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder(rawUrl, RequestAdapter);
        }
        #pragma warning disable CS1591
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class InstancesRequestBuilderGetQueryParameters 
        {
            #pragma warning disable CS1591
            /// <summary>
            /// Alt and AltAsGetAltQueryParameterType both map to "alt"; setting both sends two
            /// values for one parameter, so only one of them should be set.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            #pragma warning disable CS1591
            /// <summary>
            /// The typed form of "alt" restricts the value to the enum members, while the obsolete
            /// string form accepts any text.
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            #pragma warning restore CS1591
            /// <summary>Whether to always include a value in the email field for the organizer, creator and attendees, even if no real email address is available (i.e. a generated, non-working value will be provided).</summary>
            #pragma warning disable CS1591
            [QueryParameter("alwaysIncludeEmail")]
            #pragma warning restore CS1591
            public bool? AlwaysIncludeEmail { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            #pragma warning disable CS1591
            [QueryParameter("fields")]
            #pragma warning restore CS1591
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            #pragma warning disable CS1591
            [QueryParameter("key")]
            #pragma warning restore CS1591
            public string? Key { get; set; }
            /// <summary>The maximum number of attendees to include in the response. If there are more than the specified number of attendees, only the participant is returned. Optional.</summary>
            #pragma warning disable CS1591
            [QueryParameter("maxAttendees")]
            #pragma warning restore CS1591
            public int? MaxAttendees { get; set; }
            /// <summary>Maximum number of events returned on one result page. The number of events in the resulting page may be less than this value, or none at all, even if there are more events matching the query. Incomplete pages can be detected by a non-empty nextPageToken field in the response. By default the value is 250 events. The page size can never be larger than 2500 events. Optional.</summary>
            #pragma warning disable CS1591
            [QueryParameter("maxResults")]
            #pragma warning restore CS1591
            public int? MaxResults { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            #pragma warning disable CS1591
            [QueryParameter("oauth_token")]
            #pragma warning restore CS1591
            public string? OauthToken { get; set; }
            /// <summary>The original start time of the instance in the result. Optional.</summary>
            #pragma warning disable CS1591
            [QueryParameter("originalStart")]
            #pragma warning restore CS1591
            public string? OriginalStart { get; set; }
            /// <summary>Token specifying which result page to return. Optional.</summary>
            #pragma warning disable CS1591
            [QueryParameter("pageToken")]
            #pragma warning restore CS1591
            public string? PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            #pragma warning disable CS1591
            [QueryParameter("prettyPrint")]
            #pragma warning restore CS1591
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            #pragma warning disable CS1591
            [QueryParameter("quotaUser")]
            #pragma warning restore CS1591
            public string? QuotaUser { get; set; }
            /// <summary>Whether to include deleted events (with status equals "cancelled") in the result. Cancelled instances of recurring events will still be included if singleEvents is False. Optional. The default is False.</summary>
            #pragma warning disable CS1591
            [QueryParameter("showDeleted")]
            #pragma warning restore CS1591
            public bool? ShowDeleted { get; set; }
            /// <summary>Upper bound (exclusive) for an event's start time to filter by. Optional. The default is not to filter by start time. Must be an RFC3339 timestamp with mandatory time zone offset.</summary>
            #pragma warning disable CS1591
            [QueryParameter("timeMax")]
            #pragma warning restore CS1591
            public DateTimeOffset? TimeMax { get; set; }
            /// <summary>Lower bound (exclusive) for an event's end time to filter by. Optional. The default is not to filter by end time. Must be an RFC3339 timestamp with mandatory time zone offset.</summary>
            #pragma warning disable CS1591
            [QueryParameter("timeMin")]
            #pragma warning restore CS1591
            public DateTimeOffset? TimeMin { get; set; }
            /// <summary>Time zone used in the response. Optional. The default is the time zone of the calendar.</summary>
            #pragma warning disable CS1591
            [QueryParameter("timeZone")]
            #pragma warning restore CS1591
            public string? TimeZone { get; set; }
            /// <summary>Deprecated. Please use quotaUser instead.</summary>
            #pragma warning disable CS1591
            [QueryParameter("userIp")]
            #pragma warning restore CS1591
            public string? UserIp { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class InstancesRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder.InstancesRequestBuilderGetQueryParameters>
        {
        }
        #pragma warning restore CS1591
    }
}
#pragma warning restore CS0618
