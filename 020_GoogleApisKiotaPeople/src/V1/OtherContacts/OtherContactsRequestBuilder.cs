using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.People.Models;
using Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Serialization.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.People.V1.OtherContacts {
    /// <summary>
    /// Builds and executes requests for operations under \v1\otherContacts
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class OtherContactsRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.OtherContacts.OtherContactsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public OtherContactsRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/otherContacts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,readMask*,requestSyncToken*,sources*,syncToken*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.OtherContacts.OtherContactsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public OtherContactsRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/otherContacts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,readMask*,requestSyncToken*,sources*,syncToken*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// List all of the contacts in the user's \[other contacts (https://support.google.com/contacts/answer/1069422)\]. This method is only intended for manual export. Developers should use the \`SearchOtherContacts\` method to search and read contact data.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.ListOtherContactsResponse"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.People.Models.ListOtherContactsResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.OtherContacts.OtherContactsRequestBuilder.OtherContactsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Paging and sync parameters (pageToken, syncToken, requestSyncToken) come only from
            // the caller's configuration; this method sends one page per call and never follows
            // the next page itself.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Every non-success status maps to GoogleApiException through the "XXX" wildcard key,
            // so callers catch that one type rather than checking status codes.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // A null result means the response had no body to parse. Errors arrive as exceptions,
            // never as null.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.ListOtherContactsResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.ListOtherContactsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// List all of the contacts in the user's \[other contacts (https://support.google.com/contacts/answer/1069422)\]. This method is only intended for manual export. Developers should use the \`SearchOtherContacts\` method to search and read contact data.
        /// </summary>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.OtherContacts.OtherContactsRequestBuilder.OtherContactsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // A new RequestInformation is built on every call, so repeated calls don't share
            // header or query state.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configuration is applied first, so an Accept header the caller set wins over the
            // default below.
            requestInfo.Configure(requestConfiguration);
            // TryAdd does not overwrite, so JSON is only a fallback value here.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.People.v1.otherContacts.item collection
        /// </summary>
        /// <param name="otherContactsId">Required part of the URI. The resource name of the other contact to copy. Format: `otherContacts/{person_id}`</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder WithOtherContactsIdCopyOtherContactToMyContactsGroup(string otherContactsId)
        {
            // A null or empty id fails here, before any request is built. An id made only of
            // whitespace passes this check, but the child constructor then leaves it out of the
            // path parameters.
            if(string.IsNullOrEmpty(otherContactsId)) throw new ArgumentNullException(nameof(otherContactsId));
            // The child builder receives this builder's path parameters along with the id. Its
            // constructor adds the id to the dictionary, so this builder's own path parameters
            // must not already hold an "otherContactsId" entry.
            return new global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder(PathParameters, RequestAdapter, otherContactsId);
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.OtherContacts.OtherContactsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.OtherContacts.OtherContactsRequestBuilder WithUrl(string rawUrl)
        {
            // Only the adapter is kept; query and path parameters from this builder are not passed
            // to the new one.
            return new global::Google.Apis.Kiota.People.V1.OtherContacts.OtherContactsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// List all of the contacts in the user's \[other contacts (https://support.google.com/contacts/answer/1069422)\]. This method is only intended for manual export. Developers should use the \`SearchOtherContacts\` method to search and read contact data.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class OtherContactsRequestBuilderGetQueryParameters 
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
            public global::Google.Apis.Kiota.People.V1.OtherContacts.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            /// <summary>The number of results to return.</summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>The next_page_token value returned from a previous call to [ListOtherContacts](https://developers.google.com/people/api/rest/v1/otherContacts/list). Requests the next page of resources.</summary>
            [QueryParameter("pageToken")]
            public string PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string QuotaUser { get; set; }
            /// <summary>Required. A field mask to restrict which fields on each person are returned. Multiple fields can be specified by separating them with commas. Defaults to all fields if not set. Valid values are: * emailAddresses * names * phoneNumbers</summary>
            [QueryParameter("readMask")]
            public string ReadMask { get; set; }
            /// <summary>Optional. Whether the response should include `sync_token`, which can be used to get all changes since the last request. For subsequent sync requests use the `sync_token` param instead. Initial sync requests that specify `request_sync_token` have an additional rate limit.</summary>
            [QueryParameter("requestSyncToken")]
            public bool? RequestSyncToken { get; set; }
            /// <summary>Optional. A mask of what source types to return. Defaults to READ_SOURCE_TYPE_CONTACT if not set.</summary>
            [QueryParameter("sources")]
            public string Sources { get; set; }
            /// <summary>Optional. A sync token, received from a previous response `next_sync_token` Provide this to retrieve only the resources changed since the last request. When syncing, all other parameters provided to `people.otherContacts.list` must match the first call that provided the sync token. More details about sync behavior at `people.otherContacts.list`.</summary>
            [QueryParameter("syncToken")]
            public string SyncToken { get; set; }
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
            public global::Google.Apis.Kiota.People.V1.OtherContacts.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class OtherContactsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.OtherContacts.OtherContactsRequestBuilder.OtherContactsRequestBuilderGetQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
