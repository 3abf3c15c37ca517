using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.People.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.People.V1.PeopleBatchGet
{
    /// <summary>
    /// Builds and executes requests for operation people_batchGet
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PeopleBatchGetRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.PeopleBatchGet.PeopleBatchGetRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleBatchGetRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:batchGet{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,personFields*,prettyPrint*,quotaUser*,requestMask%2EincludeField*,resourceNames*,sources*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.PeopleBatchGet.PeopleBatchGetRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleBatchGetRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:batchGet{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,personFields*,prettyPrint*,quotaUser*,requestMask%2EincludeField*,resourceNames*,sources*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Provides information about a list of specific people by specifying a list of requested resource names. Use people/me to indicate the authenticated user.The request returns a 400 error if &apos;personFields&apos; is not specified.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.GetPeopleResponse"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.People.Models.GetPeopleResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchGet.PeopleBatchGetRequestBuilder.PeopleBatchGetRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // This operation sends no body, so there is no null check; required values travel only
            // as query parameters.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key maps every error status to GoogleApiException, including the 400
            // returned when personFields is missing.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // A missing personFields is not caught here; it reaches the service and comes back as
            // a GoogleApiException.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.GetPeopleResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.GetPeopleResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Provides information about a list of specific people by specifying a list of requested resource names. Use people/me to indicate the authenticated user.The request returns a 400 error if &apos;personFields&apos; is not specified.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchGet.PeopleBatchGetRequestBuilder.PeopleBatchGetRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // The request is built from the template; only query values set in the configuration
            // are expanded into the URL.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // TryAdd runs after Configure, so an Accept header from the configuration is kept.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.PeopleBatchGet.PeopleBatchGetRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.PeopleBatchGet.PeopleBatchGetRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the raw URL and adapter; query settings must already be
            // in that URL.
            return new global::Google.Apis.Kiota.People.V1.PeopleBatchGet.PeopleBatchGetRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Provides information about a list of specific people by specifying a list of requested resource names. Use people/me to indicate the authenticated user.The request returns a 400 error if &apos;personFields&apos; is not specified.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PeopleBatchGetRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// Each QueryParameter name must match one in the template's query part, or the value
            /// is not sent.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// This property is deprecated, use AltAsGetAltQueryParameterType instead
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.People.V1.PeopleBatchGet.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
#nullable restore
            /// <summary>
            /// Properties left null are left out of the query string.
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// A token set here travels in the URL rather than in a header.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// **Required** A field mask to restrict which fields on each person are returned. Multiple fields can be specified by separating them with commas. Valid values are:* addresses * ageRanges * biographies * birthdays * calendarUrls * clientData * coverPhotos * emailAddresses * events * externalIds * genders * imClients * interests * locales * locations * memberships * metadata * miscKeywords * names * nicknames * occupations * organizations * phoneNumbers * photos * relations * sipAddresses * skills * urls * userDefined
            /// </summary>
            [QueryParameter("personFields")]
            public string? PersonFields { get; set; }
            /// <summary>
            /// A bool value is written into the query as text, for example prettyPrint=true.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Query values are expanded by name, so the order of these properties is free.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// The name is percent-encoded to match the template entry "requestMask%2EincludeField"
            /// exactly; changing one without the other drops the value.
            /// </summary>
            [QueryParameter("requestMask%2EincludeField")]
            public string? RequestMaskIncludeField { get; set; }
            /// <summary>
            /// **Required** The resource names of the people to provide information about.It&apos;s repeatable.The URL query parameter should be resourceNames=<value1>&amp;resourceNames=<value2>
            /// </summary>
            [QueryParameter("resourceNames")]
            public string? ResourceNames { get; set; }
            /// <summary>
            /// Optional. A mask of what source types to return. Defaults to READ_SOURCE_TYPE_CONTACT and READ_SOURCE_TYPE_PROFILE if not set.
            /// </summary>
            [QueryParameter("sources")]
            public string? Sources { get; set; }
            /// <summary>
            /// Query values are expanded by name, so template order and property order need not
            /// agree.
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.People.V1.PeopleBatchGet.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PeopleBatchGetRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchGet.PeopleBatchGetRequestBuilder.PeopleBatchGetRequestBuilderGetQueryParameters>
        {
        }
    }
}
