using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send;
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts
{
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\drafts
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class DraftsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The send property</summary>
        public SendRequestBuilder Send
        {
            // A new builder is made on every read and is handed this builder's path parameters, so
            // the send URL resolves with the same userId as the drafts collection.
            get => new Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send.SendRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.drafts.item collection
        /// </summary>
        /// <param name="position">Unique identifier for the item</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder this[string position]
        {
            get
            {
                // The indexer copies the path parameters before adding the id, so the shared
                // dictionary of this builder never gains an "id" entry and later URLs built from
                // it stay at the collection level.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Dictionary.Add throws ArgumentException if "id" is already present, so indexing
                // a builder whose path parameters already hold an id fails rather than replacing
                // it.
                urlTplParams.Add("id", position);
                // The child builder gets its own copy of the parameters plus the draft id, and the
                // same request adapter, so requests for one draft share the transport and the
                // userId of this collection.
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new DraftsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DraftsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/drafts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeSpamTrash*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,q*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new DraftsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DraftsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/drafts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeSpamTrash*,key*,maxResults*,oauth_token*,pageToken*,prettyPrint*,q*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists the drafts in the user’s mailbox.
        /// </summary>
        /// <returns>A <see cref="ListDraftsResponse"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="Google.Apis.Kiota.Models.GoogleApiException">When receiving a 400 status code</exception>
        /// <exception cref="Google.Apis.Kiota.Models.GoogleApiException">When receiving a 401 status code</exception>
        /// <exception cref="Google.Apis.Kiota.Models.GoogleApiException">When receiving a 403 status code</exception>
        /// <exception cref="Google.Apis.Kiota.Models.GoogleApiException">When receiving a 404 status code</exception>
        /// <exception cref="Google.Apis.Kiota.Models.GoogleApiException">When receiving a 501 status code</exception>
        /// <exception cref="Google.Apis.Kiota.Models.GoogleApiException">When receiving a 503 status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.ListDraftsResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder.DraftsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0618
            var requestInfo = ToGetRequestInformation(requestConfiguration);
#pragma warning restore CS0618
            // The "XXX" key maps every error status code (4xx and 5xx alike) to
            // GoogleApiException, so the status codes listed in the summary all surface as that
            // one exception type.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {
                    "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue
                },
            };
            // A null result is possible when the response carries no body; callers must handle a
            // null ListDraftsResponse.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ListDraftsResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ListDraftsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a new draft with the DRAFT label.
        /// </summary>
        /// <returns>A <see cref="Draft"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.ArgumentNullException">When the body parameter is null</exception>
        /// <exception cref="Google.Apis.Kiota.Models.GoogleApiException">When receiving a 400 status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Draft?> PostAsync(global::Google.Apis.Kiota.Gmail.Models.Draft body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder.DraftsRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The body is checked here as well as in ToPostRequestInformation so a null body fails
            // before any error mapping or request work is done.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
#pragma warning disable CS0618
            // Query settings are applied through the same builder method used by callers who want
            // the request without sending it, so both paths produce an identical request.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
#pragma warning restore CS0618
            // Any failing status code is deserialized into GoogleApiException through this single
            // catch-all entry.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {
                    "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue
                },
            };
            // The created draft is returned as deserialized from the response; it may be null when
            // the response has no body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Draft>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Draft.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists the drafts in the user’s mailbox.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder.DraftsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // The request is built from the shared URL template and this builder's path
            // parameters; query values are expanded only for properties that are set, since each
            // template entry carries the explode marker.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configuration runs before the Accept header is added, and TryAdd then leaves any
            // Accept header the caller already set unchanged.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps a caller-supplied Accept value instead of replacing it.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Creates a new draft with the DRAFT label.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException">When the body parameter is null</exception>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.Draft body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder.DraftsRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // Serializing a null draft is never attempted; the argument check throws first.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // POST goes to the same collection URL as the list call; only the method and body
            // differ.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Headers and options from the caller are applied before the defaults below, so the
            // defaults only fill gaps.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The draft is serialized as JSON using the serializer registered on the request
            // adapter for that content type.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the raw URL and the adapter, so path parameters such as
            // userId and any query values held by this builder are not carried over.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists the drafts in the user’s mailbox.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class DraftsRequestBuilderGetQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>Include drafts from SPAM and TRASH in the results.</summary>
            [QueryParameter("includeSpamTrash")]
            public bool? IncludeSpamTrash { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>Maximum number of drafts to return. This field defaults to 100. The maximum allowed value for this field is 500.</summary>
            [QueryParameter("maxResults")]
            public int? MaxResults { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Page token to retrieve a specific page of results in the list.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Only return draft messages matching the specified query. Supports the same query format as the Gmail search box. For example, &quot;from:someuser@example.com rfc822msgid: is:unread&quot;. Parameter cannot be used when accessing the api using the gmail.metadata scope.</summary>
            [QueryParameter("q")]
            public string? Q { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>The protocol that is used for uploading files to Google's infrastructure, such as resumable or multipart.</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class DraftsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder.DraftsRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Creates a new draft with the DRAFT label.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class DraftsRequestBuilderPostQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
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
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>The protocol that is used for uploading files to Google's infrastructure, such as resumable or multipart.</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class DraftsRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder.DraftsRequestBuilderPostQueryParameters>
        {
        }
    }
}
