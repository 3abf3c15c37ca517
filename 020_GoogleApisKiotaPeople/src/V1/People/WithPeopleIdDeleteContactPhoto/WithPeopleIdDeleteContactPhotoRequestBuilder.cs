#pragma warning disable CS0618
using Google.Apis.Kiota.People.Models;
using Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto {
    /// <summary>
    /// Builds and executes requests for operations under /v1/people/{peopleId}:deleteContactPhoto
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithPeopleIdDeleteContactPhotoRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto.WithPeopleIdDeleteContactPhotoRequestBuilder"/> and sets the default
        /// values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        /// <param name="peopleId">The identifier for the contact.</param>
        public WithPeopleIdDeleteContactPhotoRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter, string peopleId = "") : base(requestAdapter, "{+baseurl}/v1/people/{peopleId}:deleteContactPhoto{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,personFields*,prettyPrint*,quotaUser*,sources*,uploadType*,upload_protocol*}", pathParameters)
        {
            if(!string.IsNullOrWhiteSpace(peopleId)) PathParameters.Add("peopleId", peopleId);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto.WithPeopleIdDeleteContactPhotoRequestBuilder"/> and sets the default
        /// values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithPeopleIdDeleteContactPhotoRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people/{peopleId}:deleteContactPhoto{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,personFields*,prettyPrint*,quotaUser*,sources*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Delete a contact's photo.
        /// </summary>
        /// <returns>A Task&lt;DeleteContactPhotoResponse&gt;</returns>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#pragma warning disable CS1591
        public async Task<global::Google.Apis.Kiota.People.Models.DeleteContactPhotoResponse?> DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto.WithPeopleIdDeleteContactPhotoRequestBuilder.WithPeopleIdDeleteContactPhotoRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
#pragma warning restore CS1591
        {
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.DeleteContactPhotoResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.DeleteContactPhotoResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Delete a contact's photo.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#pragma warning disable CS1591
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto.WithPeopleIdDeleteContactPhotoRequestBuilder.WithPeopleIdDeleteContactPhotoRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
#pragma warning restore CS1591
        {
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns><see cref="global::Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto.WithPeopleIdDeleteContactPhotoRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public WithPeopleIdDeleteContactPhotoRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto.WithPeopleIdDeleteContactPhotoRequestBuilder(rawUrl, RequestAdapter);
        }
        #pragma warning disable CS1591
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithPeopleIdDeleteContactPhotoRequestBuilderDeleteQueryParameters 
        #pragma warning restore CS1591
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
#if NET5_0_OR_GREATER
            [QueryParameter("access_token")]
#else
            [QueryParameter("access_token")]
#endif
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
#if NET5_0_OR_GREATER
            [global::System.Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
#endif
#if NET5_0_OR_GREATER
            [QueryParameter("alt")]
#else
            [QueryParameter("alt")]
#endif
            public string? Alt { get; set; }
#nullable restore
#if !NETSTANDARD2_1
            /// <summary>Data format for response.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("alt")]
#else
            [QueryParameter("alt")]
#endif
            public global::Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto.DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
#endif
            /// <summary>JSONP</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("callback")]
#else
            [QueryParameter("callback")]
#endif
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("fields")]
#else
            [QueryParameter("fields")]
#endif
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("key")]
#else
            [QueryParameter("key")]
#endif
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("oauth_token")]
#else
            [QueryParameter("oauth_token")]
#endif
            public string? OauthToken { get; set; }
            /// <summary>Required. A field mask to restrict which fields on the person are returned. Multiple fields can be specified by separating them with commas. Valid values are: * addresses * ageRanges * biographies * birthdays * calendarUrls * clientData * coverPhotos * emailAddresses * events * externalIds * genders * imClients * interests * locales * locations * memberships * metadata * miscKeywords * names * nicknames * occupations * organizations * phoneNumbers * photos * relations * sipAddresses * skills * urls * userDefined</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("personFields")]
#else
            [QueryParameter("personFields")]
#endif
            public string? PersonFields { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("prettyPrint")]
#else
            [QueryParameter("prettyPrint")]
#endif
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("quotaUser")]
#else
            [QueryParameter("quotaUser")]
#endif
            public string? QuotaUser { get; set; }
            /// <summary>A mask of what source types to return.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("sources")]
#else
            [QueryParameter("sources")]
#endif
            public string? Sources { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("upload_protocol")]
#else
            [QueryParameter("upload_protocol")]
#endif
            public string? UploadProtocol { get; set; }
            /// <summary>Upload type. Must be "resumable" or "multipart".</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("uploadType")]
#else
            [QueryParameter("uploadType")]
#endif
            public string? UploadType { get; set; }
#nullable enable
            /// <summary>V1 error format.</summary>
#if NET5_0_OR_GREATER
            [global::System.Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
#endif
#if NET5_0_OR_GREATER
            [QueryParameter("%24%2Exgafv")]
#else
            [QueryParameter("%24%2Exgafv")]
#endif
            public string? Xgafv { get; set; }
#nullable restore
#if !NETSTANDARD2_1
            /// <summary>V1 error format.</summary>
#if NET5_0_OR_GREATER
            [QueryParameter("%24%2Exgafv")]
#else
            [QueryParameter("%24%2Exgafv")]
#endif
            public global::Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto.DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
#endif
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithPeopleIdDeleteContactPhotoRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto.WithPeopleIdDeleteContactPhotoRequestBuilder.WithPeopleIdDeleteContactPhotoRequestBuilderDeleteQueryParameters>
        {
        }
    }
}
