using Google.Apis.Kiota.Calendar.Calendars.Item.Acl;
using Google.Apis.Kiota.Calendar.Calendars.Item.Clear;
using Google.Apis.Kiota.Calendar.Calendars.Item.Events;
using Google.Apis.Kiota.Calendar.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Calendar.Calendars.Item
{
    /// <summary>
    /// Builds and executes requests for operations under \calendars\{calendarId}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithCalendarItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// The acl property
        /// </summary>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder Acl
        {
            // A new child builder is made on each access, sharing this builder's PathParameters.
            // Its requests therefore target the same calendarId under the /acl segment.
            get => new global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// The clear property
        /// </summary>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder Clear
        {
            // Clear gets the same PathParameters, so its action applies to this calendar.
            get => new global::Google.Apis.Kiota.Calendar.Calendars.Item.Clear.ClearRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// The events property
        /// </summary>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.EventsRequestBuilder Events
        {
            // Events builds on this calendarId, and any event id is added by builders further down
            // the chain.
            get => new global::Google.Apis.Kiota.Calendar.Calendars.Item.Events.EventsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithCalendarItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}{?alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithCalendarItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}{?alt*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Deletes a calendar.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
            {
                // "XXX" is a wildcard key that matches any 4xx or 5xx status, so every error reply
                // is parsed as GoogleApiException and thrown. A more specific key such as "404"
                // added here would be tried before this catch-all.
                ["XXX"] = global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue,
            };
            // Delete expects no body back, so SendNoContentAsync is used and nothing is
            // deserialized. A success reply that does carry content is not read.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Allows the caller to retrieve the metadata for a calendar. For more information, see Retrieve metadata for a calendar.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Calendar"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Calendar?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
            {
                ["XXX"] = global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue,
            };
            // The result is nullable because the adapter can return null when the success reply
            // has no body. Callers must check for null rather than assume a Calendar.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Calendar>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Calendar.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates metadata for a calendar. This method supports patch semantics.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Calendar"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Calendar?> PatchAsync(global::Google.Apis.Kiota.Calendar.Models.Calendar body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The null check runs before any request is built, so a missing body fails at once
            // with ArgumentNullException and nothing is sent. ToPatchRequestInformation repeats
            // the check because it can also be called directly.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
            {
                ["XXX"] = global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue,
            };
            // Patch sends only the fields set on body. The returned Calendar is the server's full
            // copy after the merge, not an echo of the body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Calendar>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Calendar.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates metadata for a calendar.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Calendar"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Calendar?> PutAsync(global::Google.Apis.Kiota.Calendar.Models.Calendar body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderPutQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Put replaces the whole calendar resource, so fields left null on body may be cleared
            // by the server. Use PatchAsync to change only some fields.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
            {
                ["XXX"] = global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue,
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Calendar>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Calendar.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Deletes a calendar.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
            // UrlTemplate is the template passed to the base constructor, and PathParameters must
            // already hold calendarId. If a builder came from WithUrl, the raw URL is used as
            // given and these values have no effect.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added. Since TryAdd leaves an existing
            // value alone, an Accept header set by the caller in requestConfiguration wins over
            // the default.
            requestInfo.Configure(requestConfiguration);
            // TryAdd only adds the header when it is missing, so it never overwrites or duplicates
            // a value already set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Allows the caller to retrieve the metadata for a calendar. For more information, see Retrieve metadata for a calendar.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // The query parameters object is expanded into the template's {?...} part here.
            // Properties left null are omitted from the URL.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates metadata for a calendar. This method supports patch semantics.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.Calendar.Models.Calendar body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderPatchQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized by the adapter's serializer for "application/json", which
            // sets the Content-Type header. This must come after Configure so the content type
            // stays tied to the body actually sent.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Updates metadata for a calendar.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.Calendar.Models.Calendar body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderPutQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // Same ordering as in the patch builder: the headers and query are configured first,
            // then the JSON body and its content type are attached.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the adapter. Path parameters such as calendarId are not
            // carried over, so rawUrl must be a complete, already expanded URL.
            return new global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Deletes a calendar.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithCalendarItemRequestBuilderDeleteQueryParameters
        {
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// Serialized as the "key" query parameter. It is sent in the URL, so it appears
            /// wherever request URLs are logged.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// Sent as "oauth_token" in the query string, separate from any auth header the adapter
            /// adds.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Maps to "quotaUser". When null, the parameter is left out of the URL.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Maps to "userIp". When null, the parameter is left out of the URL.
            /// </summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithCalendarItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Allows the caller to retrieve the metadata for a calendar. For more information, see Retrieve metadata for a calendar.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithCalendarItemRequestBuilderGetQueryParameters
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
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// Same mapping as on the delete parameters. It is sent in the query string of the GET
            /// request.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// Goes into the URL as "oauth_token" when it is set.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// "quotaUser" is included only when the value is non-null.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// "userIp" is included only when the value is non-null.
            /// </summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithCalendarItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Updates metadata for a calendar. This method supports patch semantics.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithCalendarItemRequestBuilderPatchQueryParameters
        {
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// Even for PATCH, this goes in the query string, not in the JSON body.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// Query string only. The JSON body is unaffected.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// "quotaUser" is omitted when it is null.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// "userIp" is omitted when it is null.
            /// </summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithCalendarItemRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderPatchQueryParameters>
        {
        }
        /// <summary>
        /// Updates metadata for a calendar.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithCalendarItemRequestBuilderPutQueryParameters
        {
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// For PUT, this is also sent in the query string, never in the body.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// Query string only. The body is unaffected.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// "quotaUser" is omitted when it is null.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// "userIp" is omitted when it is null.
            /// </summary>
            [QueryParameter("userIp")]
            public string? UserIp { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithCalendarItemRequestBuilderPutRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.WithCalendarItemRequestBuilder.WithCalendarItemRequestBuilderPutQueryParameters>
        {
        }
    }
}
