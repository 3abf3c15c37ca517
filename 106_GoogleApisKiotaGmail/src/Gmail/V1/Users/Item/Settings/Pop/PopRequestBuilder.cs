#pragma warning disable CS0618
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Pop {
    /// <summary>
    /// Builds and executes requests for operations under \users\{userId}\settings\pop
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PopRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new PopRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PopRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/pop{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new PopRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PopRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/pop{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Gets POP settings.
        /// </summary>
        /// <returns>A <see cref="PopSettings"/></returns>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<PopSettings?> GetAsync(Action<RequestConfiguration<PopRequestBuilder.PopRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<PopSettings>(requestInfo, PopSettings.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Updates POP settings. Populates `popEnabled` in the settings object and ignores `email` and
        /// `emailAddress`.
        /// </summary>
        /// <returns>A <see cref="PopSettings"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<PopSettings?> PutAsync(PopSettings body, Action<RequestConfiguration<PopRequestBuilder.PopRequestBuilderPutQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<PopSettings>(requestInfo, PopSettings.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets POP settings.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<PopRequestBuilder.PopRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Updates POP settings. Populates `popEnabled` in the settings object and ignores `email` and
        /// `emailAddress`.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPutRequestInformation(PopSettings body, Action<RequestConfiguration<PopRequestBuilder.PopRequestBuilderPutQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable<PopSettings>(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="PopRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public PopRequestBuilder WithUrl(string rawUrl)
        {
            return new PopRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Gets POP settings.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [GeneratedCode("Kiota", "1.0.0")]
        
        public class PopRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Pop.PopRequestBuilder.PopRequestBuilderGetQueryParameters> {
        }
        /// <summary>
        /// Updates POP settings. Populates `popEnabled` in the settings object and ignores `email` and
        /// `emailAddress`.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [GeneratedCode("Kiota", "1.0.0")]
        
        public class PopRequestBuilderPutRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Pop.PopRequestBuilder.PopRequestBuilderPutQueryParameters> {
        }
        /// <summary>
        /// Gets POP settings.
        /// </summary>
        [GeneratedCode("Kiota", "1.0.0")]
        
        public class PopRequestBuilderGetQueryParameters 
        {
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            [QueryParameter("callback")]
            public string? Callback { get; set; }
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
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Updates POP settings. Populates `popEnabled` in the settings object and ignores `email` and
        /// `emailAddress`.
        /// </summary>
        [GeneratedCode("Kiota", "1.0.0")]
        
        public class PopRequestBuilderPutQueryParameters 
        {
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            [QueryParameter("alt")]
            public PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
            [QueryParameter("callback")]
            public string? Callback { get; set; }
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
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use XgafvAsPutXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            [QueryParameter("%24%2Exgafv")]
            public PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
        }
    }
}
#pragma warning restore CS0618
