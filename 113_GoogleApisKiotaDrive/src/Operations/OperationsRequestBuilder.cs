using Google.Apis.Kiota;
using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Drive.Operations.Item;
using Google.Apis.Kiota.Drive.Operations.WithNameCancel;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Operations {
    /// <summary>
    /// Builds and executes requests for operations under /operations
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class OperationsRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Drive.operations.item collection
        /// </summary>
        /// <param name="position">The identifier for the item</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Operations.Item.WithNameItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Operations.Item.WithNameItemRequestBuilder this[string position] { get {
                // The parent's path parameters are copied into a new dictionary before "name" is
                // added, so indexing never changes this builder's parameters and each item builder
                // keeps its own name.
                return new global::Google.Apis.Kiota.Drive.Operations.Item.WithNameItemRequestBuilder(new Dictionary<string, object>(PathParameters) { { "name", position } }, RequestAdapter);
            } }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public OperationsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/operations{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,filter*,key*,name*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public OperationsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/operations{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,filter*,key*,name*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Lists operations that match the specified filter in the request. If the server doesn't support this method, it returns UNIMPLEMENTED. NOTE: the `name` binding allows API services to override the binding to use different resource name schemes, such as `users/*/operations`. To override the binding, API services can add a binding such as `&quot;/v1/{name=users/*}/operations&quot;` to their service configuration. For backwards compatibility, the default name includes the operations collection id, however overriding users must ensure the name binding is the parent resource, without the operations collection id.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Drive.Models.ListOperationsResponse> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder.OperationsRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // Query options such as Filter, PageSize and PageToken come from the caller's
            // configuration; only one page is fetched per call, and further pages need a new call
            // with the page token from the response.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // "XXX" maps every error status to GoogleApiException, including an unsupported-method
            // answer, so a failed list throws instead of returning an empty list.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The reply is read as ListOperationsResponse; ConfigureAwait(false) keeps the
            // continuation off the caller's synchronization context.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.ListOperationsResponse>(requestInfo, global::Google.Apis.Kiota.Drive.Models.ListOperationsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists operations that match the specified filter in the request. If the server doesn't support this method, it returns UNIMPLEMENTED. NOTE: the `name` binding allows API services to override the binding to use different resource name schemes, such as `users/*/operations`. To override the binding, API services can add a binding such as `&quot;/v1/{name=users/*}/operations&quot;` to their service configuration. For backwards compatibility, the default name includes the operations collection id, however overriding users must ensure the name binding is the parent resource, without the operations collection id.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder.OperationsRequestBuilderGetQueryParameters>> requestConfiguration = default) {
            // Name is a query option here, not a path segment, so this list request always goes to
            // /operations whatever parent is named.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Options are applied before the header so a caller-supplied Accept header wins over
            // the default below.
            requestInfo.Configure(requestConfiguration);
            // TryAdd only sets JSON when the caller has not already chosen an Accept value.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Starts asynchronous cancellation on a long-running operation. The server makes a best effort to cancel the operation, but success is not guaranteed. If the server doesn't support this method, it returns `google.rpc.Code.UNIMPLEMENTED`. Clients can use Operations.GetOperation or other methods to check whether the cancellation succeeded or whether the operation completed despite cancellation. On successful cancellation, the operation is not deleted; instead, it becomes an operation with an Operation.error value with a google.rpc.Status.code of 1, corresponding to `Code.CANCELLED`.
        /// </summary>
        /// <param name="name">The name of the operation resource to be cancelled.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder"/></returns>
        /// <exception cref="global::System.ArgumentNullException">name cannot be null</exception>
        public global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder WithNameCancel(string name) {
            // Both null and empty names are refused, and both throw ArgumentNullException, because
            // an empty name would give a cancel URL with no operation in it.
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
            // The shared path parameters and the name go to the cancel builder; this method only
            // builds it, and nothing is sent until a method on that builder is called.
            return new global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder(PathParameters, RequestAdapter, name);
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder WithUrl(string rawUrl) {
            // Only the adapter is kept; path parameters are dropped, so rawUrl must be a complete
            // address including any query options.
            return new global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder(rawUrl, RequestAdapter);
        }
        #pragma warning disable CS1591
        /// <summary>
        /// Lists operations that match the specified filter in the request. If the server doesn't support this method, it returns UNIMPLEMENTED. NOTE: the `name` binding allows API services to override the binding to use different resource name schemes, such as `users/*/operations`. To override the binding, API services can add a binding such as `&quot;/v1/{name=users/*}/operations&quot;` to their service configuration. For backwards compatibility, the default name includes the operations collection id, however overriding users must ensure the name binding is the parent resource, without the operations collection id.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class OperationsRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            /// <remarks>
            /// This property is deprecated use <see cref="AltAsGetAltQueryParameterType"/> instead.
            /// </remarks>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// The standard list filter.
            /// </summary>
            [QueryParameter("filter")]
            public string? Filter { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// The name of the operation's parent resource.
            /// </summary>
            [QueryParameter("name")]
            public string? Name { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// The standard list page size.
            /// </summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>
            /// The standard list page token.
            /// </summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// An opaque string that represents a user for quota purposes. Must not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media.
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            /// <remarks>
            /// This property is deprecated use <see cref="XgafvAsGetXgafvQueryParameterType"/> instead.
            /// </remarks>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        #pragma warning restore CS1591
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class OperationsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder.OperationsRequestBuilderGetQueryParameters> {
        }
    }
}
