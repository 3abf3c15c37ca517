#pragma warning disable CS0618
using Google.Apis.Kiota.Calendar.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch
{
    /// <summary>
    /// Builds and executes requests for operations under \calendars\{calendarId}\events\watch
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WatchRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch.WatchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WatchRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/watch{?alt*,alwaysIncludeEmail*,eventTypes*,fields*,iCalUID*,key*,maxAttendees*,maxResults*,oauth_token*,orderBy*,pageToken*,prettyPrint*,privateExtendedProperty*,q*,quotaUser*,sharedExtendedProperty*,showDeleted*,showHiddenInvitations*,singleEvents*,syncToken*,timeMax*,timeMin*,timeZone*,updatedMin*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch.WatchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WatchRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/watch{?alt*,alwaysIncludeEmail*,eventTypes*,fields*,iCalUID*,key*,maxAttendees*,maxResults*,oauth_token*,orderBy*,pageToken*,prettyPrint*,privateExtendedProperty*,q*,quotaUser*,sharedExtendedProperty*,showDeleted*,showHiddenInvitations*,singleEvents*,syncToken*,timeMax*,timeMin*,timeZone*,updatedMin*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Watch for changes to Events resources.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Channel"/></returns>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Channel?> PostAsync(global::Google.Apis.Kiota.Calendar.Models.Channel body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Channel>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Channel.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Watch for changes to Events resources.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Calendar.Models.Channel body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns the <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch.WatchRequestBuilder"/> when provided with a URL.
        /// </summary>
        /// <returns>The <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch.WatchRequestBuilder"/>.</returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch.WatchRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch.WatchRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Watch for changes to Events resources.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class WatchRequestBuilderPostQueryParameters 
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
            /// <summary>
            /// Whether to always include a value in the email field for the organizer, creator and attendees, even if no real email address is available (i.e. a generated, non-working value will be provided).
            /// </summary>
            [QueryParameter("alwaysIncludeEmail")]
            public bool? AlwaysIncludeEmail { get; set; }
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
            /// <summary>
            /// Event types to return. Optional. This parameter can be repeated multiple times to return events of different types. If unset, returns all event types.
            /// </summary>
            [QueryParameter("eventTypes")]
            public string? EventTypes { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// Specifies event ID in the iCalendar format to be included in the response. Optional.
            /// </summary>
            [QueryParameter("iCalUID")]
            public string? ICalUID { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
#nullable restore
#else
            /// <summary>
            /// Event types to return. Optional. This parameter can be repeated multiple times to return events of different types. If unset, returns all event types.
            /// </summary>
            [QueryParameter("eventTypes")]
            public string EventTypes { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string Fields { get; set; }
            /// <summary>
            /// Specifies event ID in the iCalendar format to be included in the response. Optional.
            /// </summary>
            [QueryParameter("iCalUID")]
            public string ICalUID { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string Key { get; set; }
#endif
            /// <summary>
            /// The maximum number of attendees to include in the response. If there are more than the specified number of attendees, only the participant is returned. Optional.
            /// </summary>
            [QueryParameter("maxAttendees")]
            public int? MaxAttendees { get; set; }
            /// <summary>
            /// Maximum number of events returned on one result page. The number of events in the resulting page may be less than this value, or none at all, even if there are more events matching the query. Incomplete pages can be detected by a non-empty nextPageToken field in the response. By default the value is 250 events. The page size can never be larger than 2500 events. Optional.
            /// </summary>
            [QueryParameter("maxResults")]
            public int? MaxResults { get; set; }
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// The order of the events returned in the result. Optional. The default is an unspecified, stable order.
            /// </summary>
            [QueryParameter("orderBy")]
            public string? OrderBy { get; set; }
            /// <summary>
            /// Token specifying which result page to return. Optional.
            /// </summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
#nullable restore
#else
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string OauthToken { get; set; }
            /// <summary>
            /// The order of the events returned in the result. Optional. The default is an unspecified, stable order.
            /// </summary>
            [QueryParameter("orderBy")]
            public string OrderBy { get; set; }
            /// <summary>
            /// Token specifying which result page to return. Optional.
            /// </summary>
            [QueryParameter("pageToken")]
            public string PageToken { get; set; }
#endif
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
            /// <summary>
            /// Extended properties constraint specified as propertyName=value. Matches only private properties. This parameter might be repeated multiple times to return events that match all given constraints.
            /// </summary>
            [QueryParameter("privateExtendedProperty")]
            public string? PrivateExtendedProperty { get; set; }
            /// <summary>
            /// Free text search terms to find events that match these terms in any field, except for extended properties. Optional.
            /// </summary>
            [QueryParameter("q")]
            public string? Q { get; set; }
            /// <summary>
            /// Available to administrators only. Apply a quota on the requests based on the quota user field.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Extended properties constraint specified as propertyName=value. Matches only shared properties. This parameter might be repeated multiple times to return events that match all given constraints.
            /// </summary>
            [QueryParameter("sharedExtendedProperty")]
            public string? SharedExtendedProperty { get; set; }
#nullable restore
#else
            /// <summary>
            /// Extended properties constraint specified as propertyName=value. Matches only private properties. This parameter might be repeated multiple times to return events that match all given constraints.
            /// </summary>
            [QueryParameter("privateExtendedProperty")]
            public string PrivateExtendedProperty { get; set; }
            /// <summary>
            /// Free text search terms to find events that match these terms in any field, except for extended properties. Optional.
            /// </summary>
            [QueryParameter("q")]
            public string Q { get; set; }
            /// <summary>
            /// Available to administrators only. Apply a quota on the requests based on the quota user field.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string QuotaUser { get; set; }
            /// <summary>
            /// Extended properties constraint specified as propertyName=value. Matches only shared properties. This parameter might be repeated multiple times to return events that match all given constraints.
            /// </summary>
            [QueryParameter("sharedExtendedProperty")]
            public string SharedExtendedProperty { get; set; }
#endif
            /// <summary>
            /// Whether to include deleted events (with status equals "cancelled") in the result. Cancelled instances of recurring events will still be included if singleEvents is False. Optional. The default is False.
            /// </summary>
            [QueryParameter("showDeleted")]
            public bool? ShowDeleted { get; set; }
            /// <summary>
            /// Whether to include hidden invitations in the result. Optional. The default is False.
            /// </summary>
            [QueryParameter("showHiddenInvitations")]
            public bool? ShowHiddenInvitations { get; set; }
            /// <summary>
            /// Whether to expand recurring events into instances and only return single one-off events and instances of recurring events, but not the underlying recurring events themselves. Optional. The default is False.
            /// </summary>
            [QueryParameter("singleEvents")]
            public bool? SingleEvents { get; set; }
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
            /// <summary>
            /// Token obtained from the nextSyncToken field returned on the last page of results from the previous list request. It makes the result of this list request contain only entries that have changed since then. All events deleted since the previous list request will always be in the result set and it is not allowed to set showDeleted to False.
            /// There are several query parameters that cannot be specified together with nextSyncToken to ensure consistency of the client state.
            /// These are:
            /// - iCalUID
            /// - orderBy
            /// - privateExtendedProperty
            /// - q
            /// - sharedExtendedProperty
            /// - timeMin
            /// - timeMax
            /// - updatedMin
            /// All other query parameters should be the same as for the initial synchronization to avoid undefined behavior. If the syncToken expires, the server will respond with a 410 GONE response code and the client should clear its storage and perform a full synchronization without any syncToken.
            /// Learn more about incremental synchronization.
            /// Optional. The default is to return all entries.
            /// </summary>
            [QueryParameter("syncToken")]
            public string? SyncToken { get; set; }
#nullable restore
#else
            /// <summary>
            /// Token obtained from the nextSyncToken field returned on the last page of results from the previous list request. It makes the result of this list request contain only entries that have changed since then. All events deleted since the previous list request will always be in the result set and it is not allowed to set showDeleted to False.
            /// There are several query parameters that cannot be specified together with nextSyncToken to ensure consistency of the client state.
            /// These are:
            /// - iCalUID
            /// - orderBy
            /// - privateExtendedProperty
            /// - q
            /// - sharedExtendedProperty
            /// - timeMin
            /// - timeMax
            /// - updatedMin
            /// All other query parameters should be the same as for the initial synchronization to avoid undefined behavior. If the syncToken expires, the server will respond with a 410 GONE response code and the client should clear its storage and perform a full synchronization without any syncToken.
            /// Learn more about incremental synchronization.
            /// Optional. The default is to return all entries.
            /// </summary>
            [QueryParameter("syncToken")]
            public string SyncToken { get; set; }
#endif
            /// <summary>
            /// Upper bound (exclusive) for an event's start time to filter by. Optional. The default is not to filter by start time. Must be an RFC3339 timestamp with mandatory time zone offset, for example, 2011-06-03T10:00:00-07:00, 2011-06-03T10:00:00Z. Milliseconds may be provided but are ignored. If timeMin is set, timeMax must be greater than timeMin.
            /// </summary>
            [QueryParameter("timeMax")]
            public DateTimeOffset? TimeMax { get; set; }
            /// <summary>
            /// Lower bound (exclusive) for an event's end time to filter by. Optional. The default is not to filter by end time. Must be an RFC3339 timestamp with mandatory time zone offset, for example, 2011-06-03T10:00:00-07:00, 2011-06-03T10:00:00Z. Milliseconds may be provided but are ignored. If timeMax is set, timeMin must be smaller than timeMax.
            /// </summary>
            [QueryParameter("timeMin")]
            public DateTimeOffset? TimeMin { get; set; }
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
            /// <summary>
            /// Time zone used in the response. Optional. The default is the time zone of the calendar.
            /// </summary>
            [QueryParameter("timeZone")]
            public string? TimeZone { get; set; }
#nullable restore
#else
            /// <summary>
            /// Time zone used in the response. Optional. The default is the time zone of the calendar.
            /// </summary>
            [QueryParameter("timeZone")]
            public string TimeZone { get; set; }
#endif
            /// <summary>
            /// Lower bound for an event's last modification time (as a RFC3339 timestamp) to filter by. When specified, entries deleted since this time will always be included regardless of showDeleted. Optional. The default is not to filter by last modification time.
            /// </summary>
            [QueryParameter("updatedMin")]
            public DateTimeOffset? UpdatedMin { get; set; }
#if NETSTANDARD2_1_OR_GREATER || NET || WINDOWS7_0_OR_GREATER || WINDOWS
#nullable enable
            /// <summary>
            /// Deprecated. Please use quotaUser instead.
            /// </summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
#nullable restore
#else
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
        public class WatchRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Watch.WatchRequestBuilder.WatchRequestBuilderPostQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
