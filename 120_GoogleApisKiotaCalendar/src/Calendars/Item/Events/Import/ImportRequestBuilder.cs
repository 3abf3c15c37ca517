#pragma warning disable CS0618
using Google.Apis.Kiota.Calendar.Models;
using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import {
    /// <summary>
    /// Builds and executes requests for operations under \calendars\{calendarId}\events\import
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class ImportRequestBuilder : BaseRequestBuilder
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import.ImportRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ImportRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/import{?alt*,conferenceDataVersion*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,supportsAttachments*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import.ImportRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ImportRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/events/import{?alt*,conferenceDataVersion*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,supportsAttachments*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Imports an event. This operation is used to add a private copy of an existing event to a calendar.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Event"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Event?> PostAsync(global::Google.Apis.Kiota.Calendar.Models.Event body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import.ImportRequestBuilder.ImportRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // A null body is rejected here before any request is built, so no call reaches the
            // service without an event payload.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The event body is serialized while the request is built, so later changes to the
            // body object do not affect a request already built.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Any 4xx or 5xx status is mapped to GoogleApiException through the "XXX" wildcard, so
            // import failures surface as exceptions rather than a null event.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The response is the stored copy of the imported event; it may be null if the service
            // answers without a body.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Event>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Event.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Imports an event. This operation is used to add a private copy of an existing event to a calendar.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Calendar.Models.Event body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import.ImportRequestBuilder.ImportRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // This method repeats the null check because it is public and can be called on its
            // own, not only through PostAsync.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // Only calendarId is expanded into the path; the event identity comes from the body,
            // not from the URL.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Options are applied before the headers and body are set, so Accept set by the caller
            // takes precedence through TryAdd below.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is written as JSON through the adapter's serializer; it is set last so the
            // content type matches the Accept header.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import.ImportRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import.ImportRequestBuilder WithUrl(string rawUrl)
        {
            // Only the adapter carries over to the new builder; calendarId and any query settings
            // have to be part of the raw URL.
            return new global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import.ImportRequestBuilder(rawUrl, RequestAdapter);
        }
        #pragma warning disable CS1591
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ImportRequestBuilderPostQueryParameters 
        {
            #pragma warning disable CS1591
            /// <summary>
            /// Both Alt properties write the same "alt" key, so at most one should be set.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            #pragma warning disable CS1591
            /// <summary>
            /// Enum-typed replacement for the obsolete string Alt, restricting the format to the
            /// defined values.
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            #pragma warning restore CS1591
            /// <summary>Version number of conference data supported by the API client. Version 0 assumes no conference data support and ignores conference data in the event's body. Version 1 enables support for copying of ConferenceData as well as for creating new conferences using the createRequest field of conferenceData. The default is 0.</summary>
            #pragma warning disable CS1591
            [QueryParameter("conferenceDataVersion")]
            #pragma warning restore CS1591
            public int? ConferenceDataVersion { get; set; }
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
            /// <summary>OAuth 2.0 token for the current user.</summary>
            #pragma warning disable CS1591
            [QueryParameter("oauth_token")]
            #pragma warning restore CS1591
            public string? OauthToken { get; set; }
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
            /// <summary>Whether API client performing operation supports event attachments. Optional. The default is False.</summary>
            #pragma warning disable CS1591
            [QueryParameter("supportsAttachments")]
            #pragma warning restore CS1591
            public bool? SupportsAttachments { get; set; }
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
        public partial class ImportRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.Import.ImportRequestBuilder.ImportRequestBuilderPostQueryParameters>
        {
        }
        #pragma warning restore CS1591
    }
}
#pragma warning restore CS0618
