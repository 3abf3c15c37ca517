#pragma warning disable CS0618
using Google.Apis.Kiota.Calendar.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move {
    /// <summary>
    /// Builds and executes requests for operations under \calendars\{calendarId}\events\{eventId}\move
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class MoveRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MoveRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/{eventId}/move?destination={destination}{&alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,sendNotifications*,sendUpdates*,userIp*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MoveRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/{eventId}/move?destination={destination}{&alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,sendNotifications*,sendUpdates*,userIp*}", rawUrl) {
        }
        /// <summary>
        /// Moves an event to another calendar, i.e. changes an event's organizer.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Event"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Event?> PostAsync(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder.MoveRequestBuilderPostQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // Building the request is kept apart from sending, so the request can be inspected
            // before the move is carried out.
            var requestInfo = ToPostRequestInformation(requestConfiguration);
            // The "XXX" catch-all turns any error status into a thrown GoogleApiException,
            // including a rejected or empty destination.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The moved event is parsed from the response. Null means the service returned no body
            // despite succeeding.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Event>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Event.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Moves an event to another calendar, i.e. changes an event's organizer.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder.MoveRequestBuilderPostQueryParameters>> requestConfiguration = default) {
            // In the template, destination sits in the literal "?destination=" part rather than
            // the optional query list. The name and the equals sign are always written, so a null
            // Destination gives an empty value instead of dropping the parameter. The optional
            // settings follow with "&", because the "?" is already used.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configure must run before the Accept header is added, so that a caller-set Accept is
            // not overwritten by TryAdd.
            requestInfo.Configure(requestConfiguration);
            // Move sends no body: the target calendar travels only in the query string, so no
            // content type is set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The request is returned unsent, and the caller decides whether and how to send it.
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder WithUrl(string rawUrl) {
            // The new builder is built from rawUrl alone, so it must already include
            // "?destination=" with its value. The Destination setting of this builder is not
            // carried over.
            return new global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [global::System.Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class MoveRequestBuilderPostRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder.MoveRequestBuilderPostQueryParameters> {
        }
        /// <summary>
        /// Moves an event to another calendar, i.e. changes an event's organizer.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class MoveRequestBuilderPostQueryParameters {
            /// <summary>Data format for the response.</summary>
            [global::System.Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>Calendar identifier of the target calendar where the event is to be moved to.</summary>
            [QueryParameter("destination")]
            public string? Destination { get; set; }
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
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Deprecated. Please use sendUpdates instead.
            /// 
            /// Whether to send notifications about the change of the event's organizer. Optional. The default is False.</summary>
            [QueryParameter("sendNotifications")]
            public bool? SendNotifications { get; set; }
            /// <summary>Guests who should receive notifications about the change of the event's organizer.</summary>
            [QueryParameter("sendUpdates")]
            public string? SendUpdates { get; set; }
            /// <summary>Deprecated. Please use quotaUser instead.</summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
    }
}
#pragma warning restore CS0618
