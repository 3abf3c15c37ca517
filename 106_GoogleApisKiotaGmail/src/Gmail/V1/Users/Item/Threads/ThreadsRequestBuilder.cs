using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item;
using Google.Apis.Kiota.Gmail.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\threads
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class ThreadsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.threads.item collection
        /// </summary>
        /// <param name="position">Unique identifier of the item</param>
        /// <returns>A Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder</returns>
#nullable enable
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder this[string position] { get {
            // The indexer copies PathParameters into a new dictionary before adding "id", so this
            // builder's own parameters stay unchanged and each item builder carries its own thread
            // id. Adding "id" twice cannot happen here because the copy is made fresh on every
            // call.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.Item.ThreadsItemRequestBuilder(new Dictionary<string, object>(PathParameters) { { "id", position }}, RequestAdapter);
        } }
#nullable restore
        /// <summary>
        /// Instantiates a new threadsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ThreadsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/threads{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeSpamTrash*,key*,labelIds*,maxResults*,oauth_token*,pageToken*,prettyPrint*,q*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new threadsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ThreadsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/threads{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,includeSpamTrash*,key*,labelIds*,maxResults*,oauth_token*,pageToken*,prettyPrint*,q*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists the threads in the user's mailbox.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Runtime.Serialization.SerializationException">Thrown when serialization fails</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">Thrown when API error occurs</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.ListThreadsResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.ThreadsRequestBuilder.ThreadsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built first so that the query parameters and headers set by the
            // caller are fixed before any error mapping or sending takes place.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key is a wildcard for every 4xx and 5xx status, so any error response is
            // parsed into a GoogleApiException and thrown instead of being returned as a null
            // result.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, so blocking callers in UI or legacy ASP.NET code do not deadlock. The
            // result may be null when the response has no body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ListThreadsResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ListThreadsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists the threads in the user's mailbox.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentOutOfRangeException"></exception>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.ThreadsRequestBuilder.ThreadsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // UrlTemplate lists the query names in RFC 6570 form, and any parameter left null is
            // simply omitted from the URL, so all filters are optional.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure runs the caller's delegate against fresh query parameters and headers, so
            // the delegate can override anything set before this line.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an Accept header the caller already set in place, so this only
            // supplies a default of JSON.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.ThreadsRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.ThreadsRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the raw URL and the adapter. Path parameters such as
            // userId and all query parameters of this builder are dropped, so the raw URL must
            // already contain them.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.ThreadsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists the threads in the user's mailbox.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ThreadsRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Alt and AltAsGetAltQueryParameterType map to the same "alt" query name. Setting both
            /// gives the query two values for one name, so only one of them should be set.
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
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// Include threads from SPAM and TRASH in the results.
            /// </summary>
            [QueryParameter("includeSpamTrash")]
            public bool? IncludeSpamTrash { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// Only return threads with labels that match all of the specified label IDs.
            /// </summary>
            [QueryParameter("labelIds")]
            public string? LabelIds { get; set; }
            /// <summary>
            /// Maximum number of threads to return. This field defaults to 100. The maximum allowed value for this field is 500.
            /// </summary>
            [QueryParameter("maxResults")]
            public int? MaxResults { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Page token to retrieve a specific page of results in the list.
            /// </summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Only return threads matching the specified query. Supports the same query format as the Gmail search box. For example, "from:someuser@example.com rfc822msgid: is:unread". Parameter cannot be used when accessing the api using the gmail.metadata scope.
            /// </summary>
            [QueryParameter("q")]
            public string? Q { get; set; }
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media (e.g. "raw", "multipart").
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// The name is the percent-encoded form of "$.xgafv", matching the template, which
            /// keeps the literal "$" and "." out of the template syntax.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
#pragma warning disable CS1591
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>
            /// This shares the "%24%2Exgafv" name with the obsolete string property above, so only
            /// one of the two should be set.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ThreadsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.ThreadsRequestBuilder.ThreadsRequestBuilderGetQueryParameters>
        {
        }
    }
}
