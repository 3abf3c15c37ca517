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
namespace Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts
{
    /// <summary>
    /// Builds and executes requests for operation people_batchDeleteContacts
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PeopleBatchDeleteContactsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PeopleBatchDeleteContactsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleBatchDeleteContactsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:batchDeleteContacts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PeopleBatchDeleteContactsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleBatchDeleteContactsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people:batchDeleteContacts{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Delete a batch of contacts. Any non-contact data will not be deleted.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Empty"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.People.Models.Empty?> PostAsync(global::Google.Apis.Kiota.People.Models.BatchDeleteContactsRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PeopleBatchDeleteContactsRequestBuilder.PeopleBatchDeleteContactsRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The body is checked here as well as in ToPostRequestInformation so a null fails
            // before any request is built.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // The "XXX" key maps every error status to GoogleApiException, so a failed delete
            // throws instead of returning.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // On success the result is an Empty object or null, so success is shown by the absence
            // of an exception.
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.People.Models.Empty>(requestInfo, global::Google.Apis.Kiota.People.Models.Empty.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Delete a batch of contacts. Any non-contact data will not be deleted.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.People.Models.BatchDeleteContactsRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PeopleBatchDeleteContactsRequestBuilder.PeopleBatchDeleteContactsRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // This method can be called on its own, so it repeats the null check.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configure runs first; TryAdd then keeps any Accept value the configuration set.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The delete list is sent in a POST body, not in the URL, so its length does not grow
            // the query string.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PeopleBatchDeleteContactsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PeopleBatchDeleteContactsRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the raw URL and adapter; path parameters from this
            // builder are dropped.
            return new global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PeopleBatchDeleteContactsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Delete a batch of contacts. Any non-contact data will not be deleted.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PeopleBatchDeleteContactsRequestBuilderPostQueryParameters 
        {
            /// <summary>
            /// This template has no personFields or sources, so only the standard settings are
            /// offered.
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
            public global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// A bool value is written into the query as text, for example prettyPrint=true.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Query values are expanded by name, so the order of these properties is free.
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
            public global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class PeopleBatchDeleteContactsRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts.PeopleBatchDeleteContactsRequestBuilder.PeopleBatchDeleteContactsRequestBuilderPostQueryParameters>
        {
        }
    }
}
