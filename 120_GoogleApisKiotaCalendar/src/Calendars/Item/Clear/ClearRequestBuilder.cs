#pragma warning disable CS0618
using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Calendar.Calendars.Item.Clear;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Clear {
    /// <summary>
    /// Builds and executes requests for operations under \calendars\{calendarId}\clear
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class ClearRequestBuilder : BaseRequestBuilder
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ClearRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/clear{?alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ClearRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/clear{?alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Clears a primary calendar. This operation deletes all events associated with the primary calendar of an account.
        /// </summary>
        /// <returns>A <see cref="Task"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task PostAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder.ClearRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            #pragma warning disable CS0612,CS0618
            // The request is a POST with no body; this call deletes every event on the primary
            // calendar and cannot be undone from the client.
            var requestInfo = ToPostRequestInformation(requestConfiguration);
            #pragma warning restore CS0612,CS0618
            // The "XXX" key matches any 4xx or 5xx status, so a failed clear throws
            // GoogleApiException instead of completing silently.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            #pragma warning disable CS0612,CS0618
            // SendNoContentAsync discards any response body; a returned task with no exception is
            // the only sign that the clear succeeded.
            await this.RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
            #pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Clears a primary calendar. This operation deletes all events associated with the primary calendar of an account.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder.ClearRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // calendarId from PathParameters picks the calendar; the service description limits
            // this operation to a primary calendar.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Caller options are applied first, so a header set here is not overwritten by the
            // default Accept below.
            requestInfo.Configure(requestConfiguration);
            // Accept is still sent even though no content is read, because error responses are
            // parsed as JSON into GoogleApiException.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL replaces the template entirely, so calendarId must already be in it; no
            // path or query parameters are carried over.
            return new global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder(rawUrl, RequestAdapter);
        }
        #pragma warning disable CS1591
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ClearRequestBuilderPostQueryParameters 
        {
            #pragma warning disable CS1591
            /// <summary>
            /// Alt and AltAsPostAltQueryParameterType share the "alt" key; setting both sends the
            /// parameter twice.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            #pragma warning disable CS1591
            /// <summary>
            /// Typed "alt" value for POST requests; it replaces the obsolete string form.
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            #pragma warning restore CS1591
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
        public partial class ClearRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder.ClearRequestBuilderPostQueryParameters>
        {
        }
        #pragma warning restore CS1591
    }
}
#pragma warning restore CS0618
