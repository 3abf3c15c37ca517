using Google.Apis.Kiota.People.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.People.V1.PeopleBatchCreateContacts {
    /// <summary>
    /// Builds and executes requests for operations under \v1\people:batchCreateContacts
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public class PeopleBatchCreateContactsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new PeopleBatchCreateContactsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleBatchCreateContactsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:batchCreateContacts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new PeopleBatchCreateContactsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleBatchCreateContactsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:batchCreateContacts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Create a batch of new contacts and return the responses for the newly created contacts.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to cancel the request</param>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public async Task<global::Google.Apis.Kiota.People.Models.BatchCreateContactsResponse?> PostAsync(global::Google.Apis.Kiota.People.Models.BatchCreateContactsRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchCreateContacts.PeopleBatchCreateContactsRequestBuilder.PeopleBatchCreateContactsRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS1591
            // The null check is repeated here so a missing body fails before any request is built
            // or sent, not inside ToPostRequestInformation after the caller has started awaiting.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // Building the request is split out so callers can inspect or send the same
            // RequestInformation themselves; any change to headers or body belongs there, not
            // here.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // The "XXX" key maps every 4xx and 5xx status to GoogleApiException, so an error reply
            // is thrown as that type rather than parsed as a BatchCreateContactsResponse. A
            // success reply with no content comes back as null, which is why the return type is
            // nullable.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.BatchCreateContactsResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.BatchCreateContactsResponse.CreateFromDiscriminatorValue, new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            }, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Create a batch of new contacts and return the responses for the newly created contacts.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.People.Models.BatchCreateContactsRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchCreateContacts.PeopleBatchCreateContactsRequestBuilder.PeopleBatchCreateContactsRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS1591
            // This check also guards direct callers of this method, who may never go through
            // PostAsync.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // The template and path parameters come from the builder. The URL is only expanded
            // when the adapter sends the request, so query values set during Configure still reach
            // it.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added. Because TryAdd does not overwrite,
            // an Accept header supplied by the caller's configuration wins over the default below.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves any Accept value already set in place instead of throwing on a
            // duplicate key.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized with the adapter's JSON serializer, and the content type is
            // set to match, so the serializer and the declared media type must stay in step.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
#pragma warning restore CS0612,CS1591
        }
        /// <returns>A <see cref="PeopleBatchCreateContactsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public PeopleBatchCreateContactsRequestBuilder WithUrl(string rawUrl)
        {
            // This gives a fresh builder bound to the raw URL and the same adapter; the path
            // parameters of this builder are not carried over.
            return new global::Google.Apis.Kiota.People.V1.PeopleBatchCreateContacts.PeopleBatchCreateContactsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Create a batch of new contacts and return the responses for the newly created contacts.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class PeopleBatchCreateContactsRequestBuilderPostQueryParameters 
        {
            /// <summary>Access token for accessing a user's personal information when using OAuth 2.0.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
#nullable enable
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
#pragma warning restore CS1591
#pragma warning disable CS1591
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
#pragma warning restore CS1591
#pragma warning disable CS1591
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
#pragma warning restore CS1591
#pragma warning disable CS1591
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
#pragma warning restore CS1591
#pragma warning disable CS1591
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
#pragma warning restore CS1591
#pragma warning disable CS1591
            /// <summary>
            /// An opaque string that represents a user for quota purposes. Must not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
#pragma warning restore CS1591
#pragma warning disable CS1591
            /// <summary>
            /// Upload protocol for media.
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
#pragma warning restore CS1591
#pragma warning disable CS1591
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#pragma warning restore CS1591
#pragma warning disable CS1591
            /// <summary>
            /// V1 error format.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class PeopleBatchCreateContactsRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchCreateContacts.PeopleBatchCreateContactsRequestBuilder.PeopleBatchCreateContactsRequestBuilderPostQueryParameters>
        {
        }
    }
}
