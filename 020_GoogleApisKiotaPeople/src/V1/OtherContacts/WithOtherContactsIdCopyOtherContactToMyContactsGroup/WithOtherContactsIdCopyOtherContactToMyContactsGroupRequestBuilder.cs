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
namespace Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup {
    /// <summary>
    /// Builds and executes requests for operations under \v1\otherContacts\{otherContactsId}:copyOtherContactToMyContactsGroup
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        /// <param name="otherContactsId">Required part of the URI. The resource name of the other contact to copy. Format: `otherContacts/{person_id}`</param>
        public WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter, string otherContactsId = "") : base(requestAdapter, "{+baseurl}/v1/otherContacts/{otherContactsId}:copyOtherContactToMyContactsGroup{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
            // The id is added only when it is not null, empty or whitespace, so the empty default
            // leaves the template variable unfilled. Dictionary.Add throws if the passed
            // dictionary already holds "otherContactsId", for example when a builder's parameters
            // are reused.
            if(!string.IsNullOrWhiteSpace(otherContactsId)) PathParameters.Add("otherContactsId", otherContactsId);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/otherContacts/{otherContactsId}:copyOtherContactToMyContactsGroup{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Copies an "Other contact" to a new contact in the user's "myContacts" group Mutate requests for the same user should be sent sequentially to avoid increased latency and failures.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Person"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.People.Models.Person?> PostAsync(global::Google.Apis.Kiota.People.Models.CopyOtherContactToMyContactsGroupRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // A null body is rejected before any request work, so a missing body never reaches the
            // adapter.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The body is serialized while the request information is built, so a body that fails
            // to serialize surfaces here, before anything is sent.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Any error status is turned into GoogleApiException through the "XXX" wildcard key,
            // including failures caused by concurrent changes to the same user's contacts.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // On success the response is parsed as a Person. A POST that fails partway is not
            // retried here, so retrying after an exception is up to the caller.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.Person>(requestInfo, global::Google.Apis.Kiota.People.Models.Person.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Copies an "Other contact" to a new contact in the user's "myContacts" group Mutate requests for the same user should be sent sequentially to avoid increased latency and failures.
        /// </summary>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        /// <param name="body"></param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.People.Models.CopyOtherContactToMyContactsGroupRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // The same null check is repeated because this method is public and can be called
            // directly without going through PostAsync.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configuration runs before the body is set, so a caller's delegate cannot replace the
            // body set on the next lines.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized as JSON through the adapter's serializer, and the
            // Content-Type is set to match.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL replaces the template entirely, so an id given here must already be part
            // of the URL. The other constructor's id handling does not apply.
            return new global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Copies an "Other contact" to a new contact in the user's "myContacts" group Mutate requests for the same user should be sent sequentially to avoid increased latency and failures.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilderPostQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string Alt { get; set; }
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string QuotaUser { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string UploadType { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string UploadProtocol { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string Xgafv { get; set; }
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.OtherContacts.WithOtherContactsIdCopyOtherContactToMyContactsGroup.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilder.WithOtherContactsIdCopyOtherContactToMyContactsGroupRequestBuilderPostQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
