using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.People.Models;
using Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.People.V1.ContactGroups.Item
{
    /// <summary>
    /// Builds and executes requests for operations under \contactGroups\{contactGroupsId}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithContactGroupsItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// The membersModify property
        /// </summary>
        public global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder MembersModify
        {
            get => new global::Google.Apis.Kiota.People.V1.ContactGroups.Item.MembersModify.MembersModifyRequestBuilder(PathParameters, RequestAdapter);
        }

        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithContactGroupsItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/contactGroups/{contactGroupsId}{?%24%2Exgafv*,access_token*,alt*,callback*,deleteContacts*,fields*,groupFields*,key*,maxMembers*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithContactGroupsItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/contactGroups/{contactGroupsId}{?%24%2Exgafv*,access_token*,alt*,callback*,deleteContacts*,fields*,groupFields*,key*,maxMembers*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Deletes a contact group owned by the authenticated user.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Empty"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">The <see cref="global::System.Threading.CancellationToken"/> for the request.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public async Task<global::Google.Apis.Kiota.People.Models.Empty?> DeleteAsync(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            #nullable restore
#else
        public async Task<global::Google.Apis.Kiota.People.Models.Empty> DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#endif
            global::Microsoft.Kiota.Abstractions.RequestInformation requestInfo = ToDeleteRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.Empty>(requestInfo, global::Google.Apis.Kiota.People.Models.Empty.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Get a specified contact group owned by the authenticated user by specifying a contact group resource name.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.ContactGroup"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">The <see cref="global::System.Threading.CancellationToken"/> for the request.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public async Task<global::Google.Apis.Kiota.People.Models.ContactGroup?> GetAsync(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            #nullable restore
#else
        public async Task<global::Google.Apis.Kiota.People.Models.ContactGroup> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#endif
            global::Microsoft.Kiota.Abstractions.RequestInformation requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.ContactGroup>(requestInfo, global::Google.Apis.Kiota.People.Models.ContactGroup.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// The provided user contact group to update will have their metadata and other fields updated. When updating a contact group name, if a group already exists with that name, a HTTP 409 error will be returned.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.ContactGroup"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">The <see cref="global::System.Threading.CancellationToken"/> for the request.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public async Task<global::Google.Apis.Kiota.People.Models.ContactGroup?> PutAsync(global::Google.Apis.Kiota.People.Models.UpdateContactGroupRequest body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderPutQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            #nullable restore
#else
        public async Task<global::Google.Apis.Kiota.People.Models.ContactGroup> PutAsync(global::Google.Apis.Kiota.People.Models.UpdateContactGroupRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderPutQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
#endif
            global::Microsoft.Kiota.Abstractions.RequestInformation requestInfo = ToPutRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.ContactGroup>(requestInfo, global::Google.Apis.Kiota.People.Models.ContactGroup.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Deletes a contact group owned by the authenticated user.
        /// </summary>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public RequestInformation ToDeleteRequestInformation(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
            #nullable restore
#else
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderDeleteQueryParameters>> requestConfiguration = default)
        {
#endif
            global::Microsoft.Kiota.Abstractions.RequestInformation requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.DELETE, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }

        /// <summary>
        /// Get a specified contact group owned by the authenticated user by specifying a contact group resource name.
        /// </summary>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public RequestInformation ToGetRequestInformation(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            #nullable restore
#else
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderGetQueryParameters>> requestConfiguration = default)
        {
#endif
            global::Microsoft.Kiota.Abstractions.RequestInformation requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// The provided user contact group to update will have their metadata and other fields updated. When updating a contact group name, if a group already exists with that name, a HTTP 409 error will be returned.
        /// </summary>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.People.Models.UpdateContactGroupRequest body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderPutQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            #nullable restore
#else
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.People.Models.UpdateContactGroupRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderPutQueryParameters>> requestConfiguration = default)
        {
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
#endif
            global::Microsoft.Kiota.Abstractions.RequestInformation requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.PUT, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Deletes a contact group owned by the authenticated user.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithContactGroupsItemRequestBuilderDeleteQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// The alt property
            /// </summary>
#if NETCOREAPP3_1_OR_GREATER
            [System.Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
#endif
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// The alt property
            /// </summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Optional. If true, also delete the contacts in the specified group.</summary>
            [QueryParameter("deleteContacts")]
            public bool? DeleteContacts { get; set; }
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
            [System.Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
#endif
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// The $.xgafv property
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithContactGroupsItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Get a specified contact group owned by the authenticated user by specifying a contact group resource name.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithContactGroupsItemRequestBuilderGetQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// The alt property
            /// </summary>
#if NETCOREAPP3_1_OR_GREATER
            [System.Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
#endif
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// The alt property
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            /// <summary>Optional. ContactGroup fields to be included in the response. Valid values are: \* clientData \* groupType \* memberCount \* metadata \* name</summary>
            [QueryParameter("groupFields")]
            public string? GroupFields { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>Optional. Specifies the maximum number of members to return. Defaults to 0 if not set, which will return zero members.</summary>
            [QueryParameter("maxMembers")]
            public int? MaxMembers { get; set; }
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
            [System.Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
#endif
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// The $.xgafv property
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithContactGroupsItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// The provided user contact group to update will have their metadata and other fields updated. When updating a contact group name, if a group already exists with that name, a HTTP 409 error will be returned.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithContactGroupsItemRequestBuilderPutQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// The alt property
            /// </summary>
#if NETCOREAPP3_1_OR_GREATER
            [System.Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
#endif
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// The alt property
            /// </summary>
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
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
            [System.Obsolete("This property is deprecated, use XgafvAsPutXgafvQueryParameterType instead")]
#endif
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// The $.xgafv property
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithContactGroupsItemRequestBuilderPutRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.ContactGroups.Item.WithContactGroupsItemRequestBuilder.WithContactGroupsItemRequestBuilderPutQueryParameters>
        {
        }
    }
}
