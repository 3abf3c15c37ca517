using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.People.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Serialization.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.People.V1.OtherContactsSearch {
    /// <summary>
    /// Builds and executes requests for operations under \v1\otherContacts:search
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class OtherContactsSearchRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.OtherContactsSearch.OtherContactsSearchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public OtherContactsSearchRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/otherContacts:search{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,prettyPrint*,query*,quotaUser*,readMask*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.OtherContactsSearch.OtherContactsSearchRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public OtherContactsSearchRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/otherContacts:search{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,prettyPrint*,query*,quotaUser*,readMask*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Provides a list of contacts in the authenticated user's \[other contacts (https://support.google.com/contacts/answer/1069422)\] that matches the search query. The query matches on a contact's `names`, `emailAddresses`, and `phoneNumbers` fields that are from the OTHER_CONTACT source. **IMPORTANT**: Before searching, clients should send a warmup request with an empty query to update the cache. See https://developers.google.com/people/v1/other-contacts#search_the_users_other_contacts
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.SearchResponse"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.People.Models.SearchResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.OtherContactsSearch.OtherContactsSearchRequestBuilder.OtherContactsSearchRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The caller's configuration is applied before sending, so query parameters such as
            // query, pageSize and readMask must be set in that delegate; nothing is validated
            // here, so an empty or missing query goes out as given.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key stands for every error status code, so any non-success response is
            // deserialized as GoogleApiException and thrown instead of a SearchResponse being
            // returned.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The result is nullable because the adapter can yield null when the response has no
            // body. ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, so blocking callers don't deadlock.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.SearchResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.SearchResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Provides a list of contacts in the authenticated user's \[other contacts (https://support.google.com/contacts/answer/1069422)\] that matches the search query. The query matches on a contact's `names`, `emailAddresses`, and `phoneNumbers` fields that are from the OTHER_CONTACT source. **IMPORTANT**: Before searching, clients should send a warmup request with an empty query to update the cache. See https://developers.google.com/people/v1/other-contacts#search_the_users_other_contacts
        /// </summary>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.OtherContactsSearch.OtherContactsSearchRequestBuilder.OtherContactsSearchRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // The template carries every optional query parameter with a trailing asterisk, so
            // parameters left null are dropped from the URL instead of being sent empty.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, so headers the caller supplies are
            // already present when TryAdd runs.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an Accept value the caller set in the configuration untouched; JSON is
            // only the default.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.OtherContactsSearch.OtherContactsSearchRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.OtherContactsSearch.OtherContactsSearchRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the adapter; path parameters from this instance are not
            // carried over, so the raw URL must already be complete.
            return new global::Google.Apis.Kiota.People.V1.OtherContactsSearch.OtherContactsSearchRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Provides a list of contacts in the authenticated user's \[other contacts (https://support.google.com/contacts/answer/1069422)\] that matches the search query. The query matches on a contact's `names`, `emailAddresses`, and `phoneNumbers` fields that are from the OTHER_CONTACT source. **IMPORTANT**: Before searching, clients should send a warmup request with an empty query to update the cache. See https://developers.google.com/people/v1/other-contacts#search_the_users_other_contacts
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class OtherContactsSearchRequestBuilderGetQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string Alt { get; set; }
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.People.V1.OtherContactsSearch.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string OauthToken { get; set; }
            /// <summary>The number of results to return. Defaults to 10. Values greater than 30 will be capped to 30.</summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>The plain-text query for the request. The query is used to match prefix tokens against prefix tokens from a person's names, email addresses, phone numbers, and combined prefix tokens between single values (e.g. 'foo' matches 'foo@example.com'). This field is sensitive, and should not be logged.</summary>
            [QueryParameter("query")]
            public string Query { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string QuotaUser { get; set; }
            /// <summary>A field mask to restrict which fields on each person are returned. Multiple fields can be specified by separating them with commas. Defaults to all fields if not set. Valid values are: * emailAddresses * metadata * names * phoneNumbers</summary>
            [QueryParameter("readMask")]
            public string ReadMask { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string UploadType { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string UploadProtocol { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.People.V1.OtherContactsSearch.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class OtherContactsSearchRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.OtherContactsSearch.OtherContactsSearchRequestBuilder.OtherContactsSearchRequestBuilderGetQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
