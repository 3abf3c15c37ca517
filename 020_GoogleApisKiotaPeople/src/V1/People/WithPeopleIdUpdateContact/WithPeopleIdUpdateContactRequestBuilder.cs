using Google.Apis.Kiota.People.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContact {
    /// <summary>
    /// Builds and executes requests for operations under \v1\people\{peopleId}:updateContact
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public class WithPeopleIdUpdateContactRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new WithPeopleIdUpdateContactRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        /// <param name="peopleId">The peopleId value</param>
        public WithPeopleIdUpdateContactRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter, string peopleId = "") : base(requestAdapter, "{+baseurl}/v1/people/{peopleId}:updateContact{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,personFields*,prettyPrint*,quotaUser*,sources*,updatePersonFields*,uploadType*,upload_protocol*}", pathParameters)
        {
            // A blank peopleId is not added, which leaves {peopleId} unexpanded. Add throws if the
            // incoming path parameters already hold "peopleId".
            if(!string.IsNullOrWhiteSpace(peopleId)) PathParameters.Add("peopleId", peopleId);
        }
        /// <summary>
        /// Instantiates a new WithPeopleIdUpdateContactRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithPeopleIdUpdateContactRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people/{peopleId}:updateContact{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,personFields*,prettyPrint*,quotaUser*,sources*,updatePersonFields*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Update contact data for an existing contact person.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to cancel the request</param>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public async Task<global::Google.Apis.Kiota.People.Models.Person?> PatchAsync(global::Google.Apis.Kiota.People.Models.Person body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContact.WithPeopleIdUpdateContactRequestBuilder.WithPeopleIdUpdateContactRequestBuilderPatchQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS1591
            // A null body throws before any request is created.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // The request is built in ToPatchRequestInformation, so the same request can also be
            // built without sending it.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            // The reply is read as the updated Person, and a success with no content gives null.
            // Error statuses, through the "XXX" key, become GoogleApiException.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.Person>(requestInfo, global::Google.Apis.Kiota.People.Models.Person.CreateFromDiscriminatorValue, new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            }, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Update contact data for an existing contact person.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.People.Models.Person body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContact.WithPeopleIdUpdateContactRequestBuilder.WithPeopleIdUpdateContactRequestBuilderPatchQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS1591
            // This check applies to direct callers of this method as well as to PatchAsync.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // The update is sent as PATCH to the :updateContact path of the person.
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            // Query settings such as updatePersonFields are set only through this configuration.
            // The request itself never checks that updatePersonFields is present, even though its
            // own documentation marks it as required.
            requestInfo.Configure(requestConfiguration);
            // Because TryAdd does not overwrite, an Accept header from the configuration is kept.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The whole Person is serialized as JSON. How much of it the update actually uses is
            // governed by the updatePersonFields query setting, not by this code.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            // The request returned here is not yet sent; the adapter expands the URL when it sends
            // it.
            return requestInfo;
#pragma warning restore CS0612,CS1591
        }
        /// <returns>A <see cref="WithPeopleIdUpdateContactRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public WithPeopleIdUpdateContactRequestBuilder WithUrl(string rawUrl)
        {
            // Only the raw URL and the adapter go to the new builder; the path parameters of this
            // one are not copied.
            return new global::Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContact.WithPeopleIdUpdateContactRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Update contact data for an existing contact person.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class WithPeopleIdUpdateContactRequestBuilderPatchQueryParameters 
        {
            /// <summary>Access token for accessing a user's personal information when using OAuth 2.0.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// Data format for the response.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPatchAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
#nullable enable
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PatchAltQueryParameterType? AltAsPatchAltQueryParameterType { get; set; }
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
            /// **Optional.** A field mask to restrict which fields on each person are returned.
            /// Multiple fields can be specified by separating them with commas. Defaults to all
            /// fields if not set. Valid values are: * addresses * ageRanges * biographies * birthdays
            /// * calendarUrls * clientData * coverPhotos * emailAddresses * events * externalIds
            /// * genders * imClients * interests * locales * locations * memberships * metadata
            /// * miscKeywords * names * nicknames * occupations * organizations * phoneNumbers
            /// * photos * relations * sipAddresses * skills * urls * userDefined
            /// </summary>
            [QueryParameter("personFields")]
            public string? PersonFields { get; set; }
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
            /// **Optional.** The source types to return.
            /// </summary>
            [QueryParameter("sources")]
            public string? Sources { get; set; }
#pragma warning restore CS1591
#pragma warning disable CS1591
            /// <summary>
            /// **Required.** A field mask to restrict which fields on the person are updated.
            /// Multiple fields can be specified by separating them with commas. All updated fields
            /// will be replaced. Valid values are: * addresses * biographies * birthdays * calendarUrls
            /// * clientData * emailAddresses * events * externalIds * genders * imClients * interests
            /// * locales * locations * memberships * metadata * miscKeywords * names * nicknames
            /// * occupations * organizations * phoneNumbers * relations * sipAddresses *
            /// urls * userDefined
            /// </summary>
            [QueryParameter("updatePersonFields")]
            public string? UpdatePersonFields { get; set; }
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
            [Obsolete("This property is deprecated, use XgafvAsPatchXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PatchXgafvQueryParameterType? XgafvAsPatchXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class WithPeopleIdUpdateContactRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContact.WithPeopleIdUpdateContactRequestBuilder.WithPeopleIdUpdateContactRequestBuilderPatchQueryParameters>
        {
        }
    }
}
