using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.Item;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdDisable;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdEnable;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdObliterate;
using Google.Apis.Kiota.Gmail.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs
{
    /// <summary>
    /// Builds and executes requests for operations under /gmail/v1/users/{userId}/settings/cse/keypairs
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class KeypairsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.settings.cse.keypairs.item collection
        /// </summary>
        /// <param name="position">Unique identifier of the item</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.Item.WithKeyPairItemRequestBuilder"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When any of the passed parameters are null.</exception>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.Item.WithKeyPairItemRequestBuilder this[string position]
        {
            get
            {
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                urlTplParams.Add("keyPairId", position);
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.Item.WithKeyPairItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public KeypairsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/cse/keypairs{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public KeypairsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/cse/keypairs{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists client-side encryption key pairs for an authenticated user.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.ListCseKeyPairsResponse"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.ListCseKeyPairsResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder.KeypairsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ListCseKeyPairsResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ListCseKeyPairsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Create and upload a client-side encryption S/MIME public key certificate chain and private key metadata for the authenticated user.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.CseKeyPair"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When any of the passed parameters are null.</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.CseKeyPair?> PostAsync(global::Google.Apis.Kiota.Gmail.Models.CseKeyPair body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder.KeypairsRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.CseKeyPair>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.CseKeyPair.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists client-side encryption key pairs for an authenticated user.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder.KeypairsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Create and upload a client-side encryption S/MIME public key certificate chain and private key metadata for the authenticated user.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When any of the passed parameters are null.</exception>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.CseKeyPair body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder.KeypairsRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.settings.cse.keypairs.item.disable collection
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdDisable.WithKeyPairIdDisableRequestBuilder"/></returns>
        /// <param name="keyPairId">The ID of the key pair to turn off.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdDisable.WithKeyPairIdDisableRequestBuilder WithKeyPairIdDisable(string keyPairId)
        {
            if(string.IsNullOrEmpty(keyPairId)) throw new ArgumentNullException(nameof(keyPairId));
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdDisable.WithKeyPairIdDisableRequestBuilder(PathParameters, RequestAdapter, keyPairId);
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.settings.cse.keypairs.item.enable collection
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdEnable.WithKeyPairIdEnableRequestBuilder"/></returns>
        /// <param name="keyPairId">The ID of the key pair to turn on.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdEnable.WithKeyPairIdEnableRequestBuilder WithKeyPairIdEnable(string keyPairId)
        {
            if(string.IsNullOrEmpty(keyPairId)) throw new ArgumentNullException(nameof(keyPairId));
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdEnable.WithKeyPairIdEnableRequestBuilder(PathParameters, RequestAdapter, keyPairId);
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.settings.cse.keypairs.item.obliterate collection
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdObliterate.WithKeyPairIdObliterateRequestBuilder"/></returns>
        /// <param name="keyPairId">The ID of the key pair to delete.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdObliterate.WithKeyPairIdObliterateRequestBuilder WithKeyPairIdObliterate(string keyPairId)
        {
            if(string.IsNullOrEmpty(keyPairId)) throw new ArgumentNullException(nameof(keyPairId));
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.WithKeyPairIdObliterate.WithKeyPairIdObliterateRequestBuilder(PathParameters, RequestAdapter, keyPairId);
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public KeypairsRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists client-side encryption key pairs for an authenticated user.
        /// </summary>
        [GeneratedCode("Kiota", "1.0.0")]
        public partial class KeypairsRequestBuilderGetQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
#nullable disable
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>The number of key pairs to return. If not provided, the page size will default to 20 entries.</summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>The pagination token received from the previous request to list results. It is required to retrieve the second and subsequent pages of results.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable restore
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#nullable disable
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [GeneratedCode("Kiota", "1.0.0")]
        public partial class KeypairsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder.KeypairsRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Create and upload a client-side encryption S/MIME public key certificate chain and private key metadata for the authenticated user.
        /// </summary>
        [GeneratedCode("Kiota", "1.0.0")]
        public partial class KeypairsRequestBuilderPostQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable restore
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
#nullable disable
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable restore
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable disable
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [GeneratedCode("Kiota", "1.0.0")]
        public partial class KeypairsRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder.KeypairsRequestBuilderPostQueryParameters>
        {
        }
    }
}
