using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.People.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify
{
    /// <summary>
    /// Builds and executes requests for operations under \contactGroups\{contactGroupsId}\members:modify
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class MembersModifyRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MembersModifyRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/contactGroups/{contactGroupsId}/members:modify{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MembersModifyRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/contactGroups/{contactGroupsId}/members:modify{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Modify the members of a contact group owned by the authenticated user.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersResponse"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">The <see cref="global::System.Threading.CancellationToken"/> for the request.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public async Task<global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersResponse?> PostAsync(global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersRequest body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder.MembersModifyRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            #nullable restore
#else
        public async Task<global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersResponse> PostAsync(global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder.MembersModifyRequestBuilderPostQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
#endif
            global::Microsoft.Kiota.Abstractions.RequestInformation requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Modify the members of a contact group owned by the authenticated user.
        /// </summary>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersRequest body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder.MembersModifyRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            #nullable restore
#else
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder.MembersModifyRequestBuilderPostQueryParameters>> requestConfiguration = default)
        {
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
#endif
            global::Microsoft.Kiota.Abstractions.RequestInformation requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Modify the members of a contact group owned by the authenticated user.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class MembersModifyRequestBuilderPostQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// The alt property
            /// </summary>
#if NETCOREAPP3_1_OR_GREATER
            [System.Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
#endif
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// The alt property
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
#nullable restore
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            /// <summary>
            /// The $.xgafv property
            /// </summary>
#if NETCOREAPP3_1_OR_GREATER
            [System.Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
#endif
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// The $.xgafv property
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class MembersModifyRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder.MembersModifyRequestBuilderPostQueryParameters>
        {
        }
    }
}
