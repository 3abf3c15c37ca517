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
namespace Google.Apis.Kiota.People.V1.PeopleCreateContact
{
    /// <summary>
    /// Builds and executes requests for operation people_createContact
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PeopleCreateContactRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PeopleCreateContactRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleCreateContactRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:createContact{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,personFields*,prettyPrint*,quotaUser*,sources*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PeopleCreateContactRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleCreateContactRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:createContact{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,personFields*,prettyPrint*,quotaUser*,sources*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Create a new contact and return the person resource for that contact.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Person"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.People.Models.Person?> PostAsync(global::Google.Apis.Kiota.People.Models.Person body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PeopleCreateContactRequestBuilder.PeopleCreateContactRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The body is checked here as well as in ToPostRequestInformation so a null fails
            // before any error map or request is built.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // The "XXX" key maps every error status to GoogleApiException, so any non-success
            // response is raised as that exception rather than returned as null.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context; the result is null when the service returns no body.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.Person>(requestInfo, global::Google.Apis.Kiota.People.Models.Person.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Create a new contact and return the person resource for that contact.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.People.Models.Person body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PeopleCreateContactRequestBuilder.PeopleCreateContactRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // Callers may use this method directly without PostAsync, so it repeats the null check
            // rather than relying on the caller.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added; TryAdd then leaves any Accept
            // value the configuration set in place.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized with the adapter's JSON writer, which must support
            // "application/json" or this call throws.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PeopleCreateContactRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PeopleCreateContactRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the raw URL and adapter; path parameters from this
            // builder are not carried over.
            return new global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PeopleCreateContactRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Create a new contact and return the person resource for that contact.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PeopleCreateContactRequestBuilderPostQueryParameters 
        {
            /// <summary>
            /// Each QueryParameter name must match a name in the URL template's query part, or the
            /// value is not expanded into the URL.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// This property is deprecated, use AltAsPostAltQueryParameterType instead
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
#nullable restore
            /// <summary>
            /// Properties left null are omitted from the query string rather than sent empty.
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// Sending a token here puts it in the URL, which may be logged; the adapter's
            /// authentication provider is the usual alternative.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// **Required** A field mask to restrict which fields on the person are returned in the response. Multiple fields can be specified by separating them with commas. Valid values are:* addresses * ageRanges * biographies * birthdays * calendarUrls * clientData * coverPhotos * emailAddresses * events * externalIds * genders * imClients * interests * locales * locations * memberships * metadata * miscKeywords * names * nicknames * occupations * organizations * phoneNumbers * photos * relations * sipAddresses * skills * urls * userDefined
            /// </summary>
            [QueryParameter("personFields")]
            public string? PersonFields { get; set; }
            /// <summary>
            /// A bool value is written into the query as text, for example prettyPrint=true.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// quotaUser is only a query value; its effect on the service side is outside this
            /// client.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Optional. A mask of what source types to return. Defaults to READ_SOURCE_TYPE_CONTACT and READ_SOURCE_TYPE_PROFILE if not set.
            /// </summary>
            [QueryParameter("sources")]
            public string? Sources { get; set; }
            /// <summary>
            /// The template lists uploadType before upload_protocol, but each value is expanded by
            /// name, so property order here does not matter.
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PeopleCreateContactRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleCreateContact.PeopleCreateContactRequestBuilder.PeopleCreateContactRequestBuilderPostQueryParameters>
        {
        }
    }
}
