using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.GenerateIds
{
    /// <summary>
    /// Builds and executes requests for operations under \files\generateIds
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class GenerateIdsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.GenerateIds.GenerateIdsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GenerateIdsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/generateIds{?%24%2Exgafv*,access_token*,alt*,callback*,count*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,space*,type*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.GenerateIds.GenerateIdsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GenerateIdsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/generateIds{?%24%2Exgafv*,access_token*,alt*,callback*,count*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,space*,type*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Generates a set of file IDs which can be provided in create requests.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.GeneratedIds"/></returns>
        /// <exception cref="global::Microsoft.Kiota.Abstractions.ApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async global::System.Threading.Tasks.Task<global::Google.Apis.Kiota.Drive.Models.GeneratedIds?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.GenerateIds.GenerateIdsRequestBuilder.GenerateIdsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS1591
            // No path parameter beyond the base URL is needed, since the template has no file id
            // segment.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key covers every failing status with the shared GoogleApiException type.
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The returned GeneratedIds may be null if the service sends an empty body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.GeneratedIds>(requestInfo, global::Google.Apis.Kiota.Drive.Models.GeneratedIds.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Generates a set of file IDs which can be provided in create requests.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.GenerateIds.GenerateIdsRequestBuilder.GenerateIdsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS1591
            // Query values set in the configuration, such as count, space and type, are expanded
            // into the template here.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // TryAdd only sets Accept when the configuration did not already supply one.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.GenerateIds.GenerateIdsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Drive.Files.GenerateIds.GenerateIdsRequestBuilder WithUrl(string rawUrl)
        {
            // Any count, space or type chosen on this builder does not carry over; the raw URL
            // must hold them.
            return new global::Google.Apis.Kiota.Drive.Files.GenerateIds.GenerateIdsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Generates a set of file IDs which can be provided in create requests.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class GenerateIdsRequestBuilderGetQueryParameters 
        {
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#pragma warning disable CS1591
            /// <summary>
            /// Obsolete string form; it and AltAsGetAltQueryParameterType both map to "alt".
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>
            /// Left null, the parameter is omitted and the service picks how many ids to return;
            /// limits on the value are checked by the service.
            /// </summary>
            [QueryParameter("count")]
            public int? Count { get; set; }
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            [QueryParameter("key")]
            public string? Key { get; set; }
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Sent as a free string; valid values are those the service accepts, and this client
            /// does not validate them.
            /// </summary>
            [QueryParameter("space")]
            public string? Space { get; set; }
            [QueryParameter("type")]
            public string? Type { get; set; }
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#pragma warning disable CS1591
            /// <summary>
            /// Encoded query name kept identical to the template entry so the value is expanded.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class GenerateIdsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.GenerateIds.GenerateIdsRequestBuilder.GenerateIdsRequestBuilderGetQueryParameters>
        {
        }
#pragma warning restore CS1591
    }
}
