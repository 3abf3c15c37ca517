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
namespace Google.Apis.Kiota.People.V1.ContactGroupsBatchGet {
    /// <summary>
    /// Builds and executes requests for operations under \v1\contactGroups:batchGet
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ContactGroupsBatchGetRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.ContactGroupsBatchGetRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ContactGroupsBatchGetRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/contactGroups:batchGet{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,groupFields*,key*,maxMembers*,oauth_token*,prettyPrint*,quotaUser*,resourceNames*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.ContactGroupsBatchGetRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ContactGroupsBatchGetRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/contactGroups:batchGet{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,groupFields*,key*,maxMembers*,oauth_token*,prettyPrint*,quotaUser*,resourceNames*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Get a list of contact groups owned by the authenticated user by specifying a list of contact group resource names.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.BatchGetContactGroupsResponse"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.People.Models.BatchGetContactGroupsResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.ContactGroupsBatchGetRequestBuilder.ContactGroupsBatchGetRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The group resource names are passed only through the resourceNames query parameter
            // set in the configuration; this method does not check for an empty or missing list.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // All non-success responses are raised as GoogleApiException by way of the "XXX"
            // wildcard key.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // Members are returned only if maxMembers is set above zero; with no value set, the
            // service default of 0 applies and groups come back without members.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.BatchGetContactGroupsResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.BatchGetContactGroupsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Get a list of contact groups owned by the authenticated user by specifying a list of contact group resource names.
        /// </summary>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.ContactGroupsBatchGetRequestBuilder.ContactGroupsBatchGetRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // Method GET with the shared template; resourceNames, groupFields and maxMembers are
            // left out of the URL when null.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // The JSON Accept header is added only if the configuration did not already set one.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.ContactGroupsBatchGetRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.ContactGroupsBatchGetRequestBuilder WithUrl(string rawUrl)
        {
            // The returned builder ignores this builder's query and path parameters and uses the
            // raw URL exactly as given.
            return new global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.ContactGroupsBatchGetRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Get a list of contact groups owned by the authenticated user by specifying a list of contact group resource names.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ContactGroupsBatchGetRequestBuilderGetQueryParameters 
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
            public global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string Fields { get; set; }
            /// <summary>Optional. A field mask to restrict which fields on the group are returned. Defaults to `metadata`, `groupType`, `memberCount`, and `name` if not set or set to empty. Valid fields are: * clientData * groupType * memberCount * metadata * name</summary>
            [QueryParameter("groupFields")]
            public string GroupFields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string Key { get; set; }
            /// <summary>Optional. The maximum number of members the response should contain per group. Defaults to 0, which returns no members.</summary>
            [QueryParameter("maxMembers")]
            public int? MaxMembers { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string QuotaUser { get; set; }
            /// <summary>Required. The resource names of the contact groups to get.</summary>
            [QueryParameter("resourceNames")]
            public string ResourceNames { get; set; }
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
            public global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ContactGroupsBatchGetRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroupsBatchGet.ContactGroupsBatchGetRequestBuilder.ContactGroupsBatchGetRequestBuilderGetQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
