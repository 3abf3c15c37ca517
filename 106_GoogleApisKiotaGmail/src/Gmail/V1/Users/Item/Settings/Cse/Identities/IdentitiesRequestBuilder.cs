#pragma warning disable CS0618
#nullable enable
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.Item;
using Google.Apis.Kiota.Gmail.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities
{
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\settings\cse\identities
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class IdentitiesRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.settings.cse.identities.item collection
        /// </summary>
        /// <param name="position">Unique position of an CSE email address.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.Item.CseEmailAddressItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.Item.CseEmailAddressItemRequestBuilder this[string position] => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.Item.CseEmailAddressItemRequestBuilder(new Dictionary<string, object>(PathParameters){{ "cseEmailAddress%2Did", position }}, RequestAdapter);
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdentitiesRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/cse/identities{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdentitiesRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/cse/identities{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }

        /// <summary>
        /// <para>Lists the client-side encryption identities of the user.</para>
        /// <para>Corresponds to Google's method: <c>gmail.users.settings.cse.identities.list</c></para>
        /// <para>Documentation URL: https://developers.google.com/workspace/gmail/api/reference/rest/v1/users.settings.cse.identities/list</para>
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.ListCseIdentitiesResponse"/></returns>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.ListCseIdentitiesResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder.IdentitiesRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            RequestInformation requestInfo = ToGetRequestInformation(requestConfiguration);
            Dictionary<string, ParsableFactory<IParsable>> errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ListCseIdentitiesResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ListCseIdentitiesResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// <para>Creates a client-side encryption identity.</para>
        /// <para>Corresponds to Google's method: <c>gmail.users.settings.cse.identities.create</c></para>
        /// <para>Documentation URL: https://developers.google.com/workspace/gmail/api/reference/rest/v1/users.settings.cse.identities/create</para>
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.CseIdentity"/></returns>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.CseIdentity?> PostAsync(global::Google.Apis.Kiota.Gmail.Models.CseIdentity body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder.IdentitiesRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            if(body == null) throw new ArgumentNullException(nameof(body));
            RequestInformation requestInfo = ToPostRequestInformation(body, requestConfiguration);
            Dictionary<string, ParsableFactory<IParsable>> errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.CseIdentity>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.CseIdentity.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// <para>Lists the client-side encryption identities of the user.</para>
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder.IdentitiesRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// <para>Creates a client-side encryption identity.</para>
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.CseIdentity body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder.IdentitiesRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder"/></returns>
        public IdentitiesRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists the client-side encryption identities of the user.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class IdentitiesRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder.IdentitiesRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Creates a client-side encryption identity.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class IdentitiesRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder.IdentitiesRequestBuilderPostQueryParameters>
        {
        }
        /// <summary>
        /// Lists the client-side encryption identities of the user.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class IdentitiesRequestBuilderGetQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            /// <summary>Maximum number of identities to return.</summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>Pagination token indicating which page of identities to return.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Upload type. Valid values are "media", "multipart", and "resumable".</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Creates a client-side encryption identity.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class IdentitiesRequestBuilderPostQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Upload type. Valid values are "media", "multipart", and "resumable".</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
    }
}
#pragma warning restore CS0618
