using Google.Apis.Kiota.People.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContactPhoto {
    /// <summary>
    /// Builds and executes requests for operations under \v1\people\{peopleId}:updateContactPhoto
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public class WithPeopleIdUpdateContactPhotoRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new WithPeopleIdUpdateContactPhotoRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        /// <param name="peopleId">The peopleId value</param>
        public WithPeopleIdUpdateContactPhotoRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter, string peopleId = "") : base(requestAdapter, "{+baseurl}/v1/people/{peopleId}:updateContactPhoto{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
            // A blank or whitespace peopleId leaves {peopleId} unset, so the template expands
            // without a person. This is also why the default "" is harmless for callers that pass
            // the id inside the path parameters. Add throws if "peopleId" is already present in
            // them.
            if(!string.IsNullOrWhiteSpace(peopleId)) PathParameters.Add("peopleId", peopleId);
        }
        /// <summary>
        /// Instantiates a new WithPeopleIdUpdateContactPhotoRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithPeopleIdUpdateContactPhotoRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people/{peopleId}:updateContactPhoto{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Update a contact's photo.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to cancel the request</param>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public async Task<global::Google.Apis.Kiota.People.Models.UpdateContactPhotoResponse?> PatchAsync(global::Google.Apis.Kiota.People.Models.UpdateContactPhotoRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContactPhoto.WithPeopleIdUpdateContactPhotoRequestBuilder.WithPeopleIdUpdateContactPhotoRequestBuilderPatchQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS1591
            // A null body fails at once, before any request is built or any network call is made.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // The request is built in the separate ToPatchRequestInformation so callers can build
            // it without sending it.
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            // Error statuses, matched by the "XXX" key, are thrown as GoogleApiException. A
            // success reply is read as UpdateContactPhotoResponse, and an empty reply comes back
            // as null.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.UpdateContactPhotoResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.UpdateContactPhotoResponse.CreateFromDiscriminatorValue, new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            }, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Update a contact's photo.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public RequestInformation ToPatchRequestInformation(global::Google.Apis.Kiota.People.Models.UpdateContactPhotoRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContactPhoto.WithPeopleIdUpdateContactPhotoRequestBuilder.WithPeopleIdUpdateContactPhotoRequestBuilderPatchQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS1591
            // This check also covers direct callers who build the request without calling
            // PatchAsync.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // The photo update is sent as PATCH to the :updateContactPhoto path of the person.
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            // The caller's configuration is applied first, so its headers and query values are in
            // place before the defaults are added.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps an Accept value that the configuration already set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The photo request object is sent as a JSON body, not as a media upload.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
#pragma warning restore CS0612,CS1591
        }
        /// <returns>A <see cref="WithPeopleIdUpdateContactPhotoRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public WithPeopleIdUpdateContactPhotoRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder uses only the raw URL, so any peopleId held in this builder's path
            // parameters is not carried over.
            return new global::Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContactPhoto.WithPeopleIdUpdateContactPhotoRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Update a contact's photo.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class WithPeopleIdUpdateContactPhotoRequestBuilderPatchQueryParameters 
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
        public class WithPeopleIdUpdateContactPhotoRequestBuilderPatchRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContactPhoto.WithPeopleIdUpdateContactPhotoRequestBuilder.WithPeopleIdUpdateContactPhotoRequestBuilderPatchQueryParameters>
        {
        }
    }
}
