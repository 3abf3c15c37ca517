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
namespace Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts
{
    /// <summary>
    /// Builds and executes requests for operation people_batchUpdateContacts
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PeopleBatchUpdateContactsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PeopleBatchUpdateContactsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleBatchUpdateContactsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:batchUpdateContacts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PeopleBatchUpdateContactsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleBatchUpdateContactsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:batchUpdateContacts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Update a batch of contacts and report whether the operation succeeded for each of the contacts. A global failure is reported by an HTTP error code, and possibly the response body. The maximum number of operations per batch is 200.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.BatchUpdateContactsResponse"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.People.Models.BatchUpdateContactsResponse?> PostAsync(global::Google.Apis.Kiota.People.Models.BatchUpdateContactsRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PeopleBatchUpdateContactsRequestBuilder.PeopleBatchUpdateContactsRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The body is checked here as well as in ToPostRequestInformation so a null fails
            // before any error map or request is built.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // The "XXX" key maps every error status to GoogleApiException; per-contact results
            // come back inside the response body instead.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // A global failure surfaces as a thrown GoogleApiException; a success still needs each
            // contact's result checked in the returned response.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.BatchUpdateContactsResponse>(requestInfo, global::Google.Apis.Kiota.People.Models.BatchUpdateContactsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Update a batch of contacts and report whether the operation succeeded for each of the contacts. A global failure is reported by an HTTP error code, and possibly the response body. The maximum number of operations per batch is 200.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.People.Models.BatchUpdateContactsRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PeopleBatchUpdateContactsRequestBuilder.PeopleBatchUpdateContactsRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // This method can be called on its own, so it repeats the null check instead of
            // trusting PostAsync.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configure runs before the Accept header; TryAdd keeps any Accept value set by the
            // configuration.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // Nothing here counts the operations in the body, so a batch over the service limit is
            // only rejected by the service.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PeopleBatchUpdateContactsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PeopleBatchUpdateContactsRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the raw URL and adapter; path parameters from this
            // builder are dropped.
            return new global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PeopleBatchUpdateContactsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Update a batch of contacts and report whether the operation succeeded for each of the contacts. A global failure is reported by an HTTP error code, and possibly the response body. The maximum number of operations per batch is 200.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PeopleBatchUpdateContactsRequestBuilderPostQueryParameters 
        {
            /// <summary>
            /// This template has no personFields or sources, so these query properties cover only
            /// the standard settings.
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
            public global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// A bool value is written into the query as text, for example prettyPrint=false.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Query values are expanded by name from the template, so the order of these
            /// properties is free.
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
            public global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PeopleBatchUpdateContactsRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchUpdateContacts.PeopleBatchUpdateContactsRequestBuilder.PeopleBatchUpdateContactsRequestBuilderPostQueryParameters>
        {
        }
    }
}
