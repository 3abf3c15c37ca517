#pragma warning disable CS0618
using Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances;
using Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move;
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
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item {
    /// <summary>
    /// Builds and executes requests for operations under \calendars\{calendarId}\events\{eventId}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WithEventItemRequestBuilder : BaseRequestBuilder {
        /// <summary>The instances property</summary>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder Instances { get => new global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Instances.InstancesRequestBuilder(PathParameters, RequestAdapter); }
        /// <summary>The move property</summary>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder Move { get => new global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.Move.MoveRequestBuilder(PathParameters, RequestAdapter); }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithEventItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/{eventId}{?alt*,alwaysIncludeEmail*,conferenceDataVersion*,fields*,key*,maxAttendees*,oauth_token*,prettyPrint*,quotaUser*,sendNotifications*,sendUpdates*,supportsAttachments*,timeZone*,userIp*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithEventItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/{eventId}{?alt*,alwaysIncludeEmail*,conferenceDataVersion*,fields*,key*,maxAttendees*,oauth_token*,prettyPrint*,quotaUser*,sendNotifications*,sendUpdates*,supportsAttachments*,timeZone*,userIp*}", rawUrl) {
        }
        /// <summary>
        /// Deletes an event.
        /// </summary>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task DeleteAsync(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // An unset configuration is allowed. The request then carries only the path and the
            // default Accept header.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // The "XXX" key is the Kiota wildcard for any 4xx or 5xx status that has no more
            // specific entry. Every failed response is therefore read as a GoogleApiException and
            // thrown, not returned. Adding a narrower key such as "404" would take precedence over
            // this catch-all for that status only.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // SendNoContentAsync reads no body from a successful response, so a delete returns
            // nothing even when the server sends content. Errors still go through the mapping
            // above and surface as exceptions.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns an event.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Event"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Event?> GetAsync(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // An unset configuration leaves every query setting absent, and absent settings are
            // left out of the expanded URL entirely.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The error mapping is the same as for the other verbs, so a missing event and an auth
            // failure both arrive as GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The result is nullable because the adapter yields null when a successful response
            // has no body. Callers must handle a null event even though no error was raised.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Event>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Event.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates an event. This method supports patch semantics.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Event"/></returns>
        /// <param name="body">The request body</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Event?> PatchAsync(global::Google.Apis.Kiota.Calendar.Models.Event body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderPatchQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The null check runs before any request is built, so a missing body fails at once
            // with ArgumentNullException and never reaches the network.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // Building the request is split out so that it can be inspected or sent through
            // another adapter without executing it.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            // The error mapping is the same as for the other verbs, so a missing event and an auth
            // failure both arrive as GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The response body is parsed as an Event through its discriminator factory. A null
            // result means the service answered with no content.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Event>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Event.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates an event.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Event"/></returns>
        /// <param name="body">The request body</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a failed response from the API.</exception>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Event?> PutAsync(global::Google.Apis.Kiota.Calendar.Models.Event body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderPutQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The body is checked before the request builder is called, so the exception names
            // this method's parameter.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // Building the request is split out so that it can be inspected or sent through
            // another adapter without executing it.
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            // The error mapping is the same as for the other verbs, so a missing event and an auth
            // failure both arrive as GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The same parsing and null rule applies as for the patch call. The returned Event
            // reflects the state after replacement.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Event>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Event.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Deletes an event.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default) {
            // The delete request goes out with the template and path parameters held by this
            // builder. If the builder came from WithUrl, the raw URL is used and the calendarId
            // and eventId entries play no part.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is set, and TryAdd does not overwrite an
            // existing value. A caller who sets Accept in the configuration delegate therefore
            // keeps it. Swapping these two lines would make the caller's header lose to the
            // default, or collide with it.
            requestInfo.Configure(requestConfiguration);
            // Only Accept is set here, because a delete sends no body and so needs no content
            // type.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The request is returned unsent.
            return requestInfo;
        }
        /// <summary>
        /// Returns an event.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderGetQueryParameters>> requestConfiguration = default) {
            // GET sends no body, so only the URL template, path parameters and query settings
            // shape this request.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // A null configuration delegate leaves headers, options and query settings at their
            // defaults.
            requestInfo.Configure(requestConfiguration);
            // The same rule applies as for delete: Accept is added only if the configuration
            // delegate did not set it first.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The request is returned unsent.
            return requestInfo;
        }
        /// <summary>
        /// Updates an event. This method supports patch semantics.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Calendar.Models.Event body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderPatchQueryParameters>> requestConfiguration = default) {
            // This public builder method repeats the body check because it can be called directly,
            // without PatchAsync. Both entry points then reject null in the same way.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // PATCH shares the URL template with the other verbs. Query settings not listed in the
            // template's query part are never written to the URL.
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            // A null configuration delegate leaves headers, options and query settings at their
            // defaults.
            requestInfo.Configure(requestConfiguration);
            // This is added after Configure, so a caller-supplied Accept header is kept.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized through the adapter's serialization writer factory for
            // "application/json". That content type must be registered there, or serialization
            // fails before sending. Under patch semantics the fields the Event carries are sent,
            // and the service treats absent fields as unchanged.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            // The request is returned with its body already serialized, so later changes to the
            // Event object do not affect it.
            return requestInfo;
        }
        /// <summary>
        /// Updates an event.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.Calendar.Models.Event body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderPutQueryParameters>> requestConfiguration = default) {
            // As with the patch builder, this guard covers callers who build the request without
            // going through PutAsync.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // The PUT request is built on the same template, so replacement targets the same
            // calendarId and eventId as get and delete.
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
            // A null configuration delegate leaves headers, options and query settings at their
            // defaults.
            requestInfo.Configure(requestConfiguration);
            // This is added after Configure, so a caller-supplied Accept header is kept.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // A PUT replaces the whole event. Any field left unset on the Event passed in is sent
            // as absent and may be cleared by the service, unlike the PATCH path above.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            // The request is returned with its body already serialized, so later changes to the
            // Event object do not affect it.
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder WithUrl(string rawUrl) {
            // The new builder keeps only the adapter. Path parameters and any query settings of
            // this builder are dropped, so rawUrl must already hold the full calendar and event
            // path plus any query string.
            return new global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [global::System.Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithEventItemRequestBuilderDeleteRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderDeleteQueryParameters> {
        }
        /// <summary>
        /// Deletes an event.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithEventItemRequestBuilderDeleteQueryParameters {
            /// <summary>Data format for the response.</summary>
            [global::System.Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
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
            /// <summary>Whether to send notifications about the deletion of the event. Optional. The default is False.</summary>
            [QueryParameter("sendNotifications")]
            public bool? SendNotifications { get; set; }
            /// <summary>Guests who should receive notifications about the deletion of the event.</summary>
            [QueryParameter("sendUpdates")]
            public string? SendUpdates { get; set; }
            /// <summary>Deprecated. Please use quotaUser instead.</summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [global::System.Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithEventItemRequestBuilderGetRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderGetQueryParameters> {
        }
        /// <summary>
        /// Returns an event.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithEventItemRequestBuilderGetQueryParameters {
            /// <summary>Data format for the response.</summary>
            [global::System.Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>Deprecated and ignored. A value will always be returned in the email field for the organizer, creator and attendees, even if no real email address is available (i.e. a generated, non-working value will be provided).</summary>
            [QueryParameter("alwaysIncludeEmail")]
            public bool? AlwaysIncludeEmail { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>The maximum number of attendees to include in the response. If there are more than the specified number of attendees, only the participant is returned. Optional.</summary>
            [QueryParameter("maxAttendees")]
            public int? MaxAttendees { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Time zone used in the response. Optional. The default is the time zone of the calendar.</summary>
            [QueryParameter("timeZone")]
            public string? TimeZone { get; set; }
            /// <summary>Deprecated. Please use quotaUser instead.</summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [global::System.Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithEventItemRequestBuilderPatchRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderPatchQueryParameters> {
        }
        /// <summary>
        /// Updates an event. This method supports patch semantics.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithEventItemRequestBuilderPatchQueryParameters {
            /// <summary>Data format for the response.</summary>
            [global::System.Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
            /// <summary>Deprecated and ignored. A value will always be returned in the email field for the organizer, creator and attendees, even if no real email address is available (i.e. a generated, non-working value will be provided).</summary>
            [QueryParameter("alwaysIncludeEmail")]
            public bool? AlwaysIncludeEmail { get; set; }
            /// <summary>Version number of conference data supported by the API client. Version 0 assumes no conference data support and ignores conference data in the event's body. Version 1 enables support for copying of ConferenceData as well as for creating new conferences using the createRequest field of conferenceData. The default is 0.</summary>
            [QueryParameter("conferenceDataVersion")]
            public int? ConferenceDataVersion { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>The maximum number of attendees to include in the response. If there are more than the specified number of attendees, only the participant is returned. Optional.</summary>
            [QueryParameter("maxAttendees")]
            public int? MaxAttendees { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Whether to send notifications about the event update (for example, description changes, etc.). Note that some emails might still be sent even if you set the value to false. The default is false.</summary>
            [QueryParameter("sendNotifications")]
            public bool? SendNotifications { get; set; }
            /// <summary>Guests who should receive notifications about the event update (for example, title changes, etc.).</summary>
            [QueryParameter("sendUpdates")]
            public string? SendUpdates { get; set; }
            /// <summary>Whether API client performing operation supports event attachments. Optional. The default is False.</summary>
            [QueryParameter("supportsAttachments")]
            public bool? SupportsAttachments { get; set; }
            /// <summary>Deprecated. Please use quotaUser instead.</summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [global::System.Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithEventItemRequestBuilderPutRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Item.WithEventItemRequestBuilder.WithEventItemRequestBuilderPutQueryParameters> {
        }
        /// <summary>
        /// Updates an event.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithEventItemRequestBuilderPutQueryParameters {
            /// <summary>Data format for the response.</summary>
            [global::System.Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
            /// <summary>Deprecated and ignored. A value will always be returned in the email field for the organizer, creator and attendees, even if no real email address is available (i.e. a generated, non-working value will be provided).</summary>
            [QueryParameter("alwaysIncludeEmail")]
            public bool? AlwaysIncludeEmail { get; set; }
            /// <summary>Version number of conference data supported by the API client. Version 0 assumes no conference data support and ignores conference data in the event's body. Version 1 enables support for copying of ConferenceData as well as for creating new conferences using the createRequest field of conferenceData. The default is 0.</summary>
            [QueryParameter("conferenceDataVersion")]
            public int? ConferenceDataVersion { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>The maximum number of attendees to include in the response. If there are more than the specified number of attendees, only the participant is returned. Optional.</summary>
            [QueryParameter("maxAttendees")]
            public int? MaxAttendees { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Whether to send notifications about the event update (for example, description changes, etc.). Note that some emails might still be sent even if you set the value to false. The default is false.</summary>
            [QueryParameter("sendNotifications")]
            public bool? SendNotifications { get; set; }
            /// <summary>Guests who should receive notifications about the event update (for example, title changes, etc.).</summary>
            [QueryParameter("sendUpdates")]
            public string? SendUpdates { get; set; }
            /// <summary>Whether API client performing operation supports event attachments. Optional. The default is False.</summary>
            [QueryParameter("supportsAttachments")]
            public bool? SupportsAttachments { get; set; }
            /// <summary>Deprecated. Please use quotaUser instead.</summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
    }
}
#pragma warning restore CS0618
