#pragma warning disable CS0618
using Google.Apis.Kiota.Calendar.Models;
using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Calendar.Calendars.Item.Acl.Item;
using Google.Apis.Kiota.Calendar.Calendars.Item.Acl.Watch;
using Google.Apis.Kiota.Calendar.Calendars.Item.Acl;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Acl {
    /// <summary>
    /// Builds and executes requests for operations under \calendars\{calendarId}\acl
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class AclRequestBuilder : BaseRequestBuilder
    #pragma warning restore CS1591
    {
        /// <summary>The watch property</summary>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.Watch.WatchRequestBuilder Watch
        {
            // The watch builder shares this builder's path parameters, so it targets the same
            // calendarId.
            get => new global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.Watch.WatchRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Calendar.calendars.item.acl.item collection
        /// </summary>
        /// <param name="position">The position to use</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.Item.WithRuleItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.Item.WithRuleItemRequestBuilder this[string position]
        {
            // Each access returns a new builder; nothing is cached, so indexing twice with the
            // same rule id gives two independent builders.
            get
            {
                // The path parameters are copied so that adding ruleId does not change this
                // builder's own dictionary.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Add throws if "ruleId" is already present in PathParameters, for example when
                // the parent dictionary already carries a rule id.
                urlTplParams.Add("ruleId", position);
                // The child builder receives calendarId from the copy plus the new ruleId, which
                // addresses a single rule under this calendar's list.
                return new global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.Item.WithRuleItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AclRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/acl{?alt*,fields*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,sendNotifications*,showDeleted*,syncToken*,userIp*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AclRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/calendars/{calendarId}/acl{?alt*,fields*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,sendNotifications*,showDeleted*,syncToken*,userIp*}", rawUrl)
        {
        }
        /// <summary>
        /// Returns the rules in the access control list for the calendar.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Acl"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.Acl?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder.AclRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            #pragma warning disable CS0612,CS0618
            // Query options such as syncToken and pageToken from the caller are applied while the
            // GET request is built.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            #pragma warning restore CS0612,CS0618
            // The "XXX" wildcard maps every 4xx or 5xx status to GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // A page of rules is returned; further pages need a later call with the page token
            // taken from the response.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.Acl>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.Acl.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates an access control rule.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.AclRule"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Calendar.Models.AclRule?> PostAsync(global::Google.Apis.Kiota.Calendar.Models.AclRule body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder.AclRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // A null rule is rejected before any request is built.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            #pragma warning disable CS0612,CS0618
            // The rule is serialized into the request here, so later changes to the body object
            // are not sent.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            #pragma warning restore CS0612,CS0618
            // Any 4xx or 5xx status, such as a refused sharing change, is thrown as
            // GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The response is the created rule as stored by the service, or null if no body came
            // back.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Calendar.Models.AclRule>(requestInfo, global::Google.Apis.Kiota.Calendar.Models.AclRule.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns the rules in the access control list for the calendar.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder.AclRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // Only calendarId is expanded into the path; maxResults, pageToken and syncToken go in
            // the query string when set.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Caller configuration runs before the default header, so a custom Accept is kept.
            requestInfo.Configure(requestConfiguration);
            // TryAdd adds application/json only when no Accept header is already set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Creates an access control rule.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Calendar.Models.AclRule body, Action<RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder.AclRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // Repeated null check, because this public method can be called directly and would
            // otherwise serialize nothing.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // POST to the acl collection of calendarId; the new rule's identity comes from the
            // body or the service, not from the URL.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // sendNotifications and other options from the caller are applied to the query string
            // here.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The rule is written as JSON last, after the headers, through the adapter's
            // serializer.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL is used as it stands; this builder's calendarId and query settings are
            // not applied.
            return new global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder(rawUrl, RequestAdapter);
        }
        #pragma warning disable CS1591
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class AclRequestBuilderGetQueryParameters 
        {
            #pragma warning disable CS1591
            /// <summary>
            /// Shares the "alt" key with the typed property below; only one of them should be set.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            #pragma warning disable CS1591
            /// <summary>
            /// Typed "alt" value for GET requests, replacing the obsolete string form.
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            /// <summary>Maximum number of entries returned on one result page. By default the value is 100 entries. The page size can never be larger than 250 entries. Optional.</summary>
            #pragma warning disable CS1591
            [QueryParameter("maxResults")]
            #pragma warning restore CS1591
            public int? MaxResults { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            #pragma warning disable CS1591
            [QueryParameter("oauth_token")]
            #pragma warning restore CS1591
            public string? OauthToken { get; set; }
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
            /// <summary>Whether to include deleted ACLs in the result. Deleted ACLs are represented by role equal to "none". Deleted ACLs will always be included if syncToken is provided. Optional. The default is False.</summary>
            #pragma warning disable CS1591
            [QueryParameter("showDeleted")]
            #pragma warning restore CS1591
            public bool? ShowDeleted { get; set; }
            /// <summary>Token obtained from the nextSyncToken field returned on the last page of results from the previous list request. It makes the result of this one empty if there were no changes since that request.</summary>
            #pragma warning disable CS1591
            [QueryParameter("syncToken")]
            #pragma warning restore CS1591
            public string? SyncToken { get; set; }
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
        public partial class AclRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder.AclRequestBuilderGetQueryParameters>
        {
        }
        #pragma warning restore CS1591
        #pragma warning disable CS1591
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class AclRequestBuilderPostQueryParameters 
        {
            #pragma warning disable CS1591
            /// <summary>
            /// Both Alt properties of the POST options write "alt", so setting both duplicates the
            /// parameter.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            #pragma warning disable CS1591
            /// <summary>
            /// Typed "alt" value for POST requests, replacing the obsolete string form.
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
            /// <summary>Whether to send notifications about the calendar sharing change. Note that there are no notifications on access removal. The default is True.</summary>
            #pragma warning disable CS1591
            [QueryParameter("sendNotifications")]
            #pragma warning restore CS1591
            public bool? SendNotifications { get; set; }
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
        public partial class AclRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Calendar.Calendars.Item.Acl.AclRequestBuilder.AclRequestBuilderPostQueryParameters>
        {
        }
        #pragma warning restore CS1591
    }
}
#pragma warning restore CS0618
