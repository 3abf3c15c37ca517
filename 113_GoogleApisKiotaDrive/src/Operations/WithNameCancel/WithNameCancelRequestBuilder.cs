#pragma warning disable CS0618
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Operations.WithNameCancel {
    /// <summary>
    /// Builds and executes requests for operations under \operations/{name}:cancel
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithNameCancelRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        /// <param name="name">The name of the operation resource to be cancelled.</param>
        public WithNameCancelRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter, string name = "") : base(requestAdapter, "{+baseurl}/operations/{name}:cancel{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
            // A null, empty or whitespace-only name is skipped, so the template's {name} then
            // comes only from the supplied path parameters. Add throws if the dictionary already
            // holds a "name" key, so callers must not pass the name both ways.
            if(!string.IsNullOrWhiteSpace(name)) PathParameters.Add("name", name);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithNameCancelRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/operations/{name}:cancel{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Starts asynchronous cancellation on a long-running operation. The server makes a best effort to cancel the operation, but success is not guaranteed. If the server doesn't support this method, it returns google.rpc.Code.UNIMPLEMENTED. Clients can use Operations.GetOperation or other methods to check whether the cancellation succeeded or whether the operation completed despite cancellation. On successful cancellation, the operation is not deleted; instead, it becomes an operation with an Operation.error value with a google.rpc.Status.code of 1, corresponding to Code.CANCELLED.
        /// </summary>
        /// <returns>A Task.</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task PostAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder.WithNameCancelRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            #pragma warning disable CS0612,CS0618
            // The request is built first so that any headers or query parameters the caller
            // configures are in place before sending.
            var requestInfo = ToPostRequestInformation(requestConfiguration);
            // "XXX" is the catch-all key: any 4XX or 5XX response is parsed as a
            // GoogleApiException and thrown, instead of failing with a generic error.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // No body is read back; a cancel that succeeds completes the task with nothing
            // returned, and only a failure status surfaces, as an exception.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
            #pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Starts asynchronous cancellation on a long-running operation. The server makes a best effort to cancel the operation, but success is not guaranteed. If the server doesn't support this method, it returns google.rpc.Code.UNIMPLEMENTED. Clients can use Operations.GetOperation or other methods to check whether the cancellation succeeded or whether the operation completed despite cancellation. On successful cancellation, the operation is not deleted; instead, it becomes an operation with an Operation.error value with a google.rpc.Status.code of 1, corresponding to Code.CANCELLED.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder.WithNameCancelRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            #pragma warning disable CS0612,CS0618
            // POST is required by the :cancel custom-method path; the same URL with GET or DELETE
            // addresses a different endpoint.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configuration runs before the Accept header is added, so a caller-set Accept wins,
            // because TryAdd leaves an existing value untouched.
            requestInfo.Configure(requestConfiguration);
            // JSON is asked for even though no body is expected, so error responses come back in a
            // form the error mapping can parse.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The returned object is not sent; callers can inspect or batch it, and PostAsync
            // sends it unchanged.
            return requestInfo;
            #pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns><see cref="global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder WithUrl(string rawUrl)
        {
            #pragma warning disable CS0612,CS0618
            // Only the adapter is carried over; this builder's path parameters are dropped, since
            // the raw URL is used exactly as given.
            return new global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder(rawUrl, RequestAdapter);
            #pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Starts asynchronous cancellation on a long-running operation. The server makes a best effort to cancel the operation, but success is not guaranteed. If the server doesn't support this method, it returns google.rpc.Code.UNIMPLEMENTED. Clients can use Operations.GetOperation or other methods to check whether the cancellation succeeded or whether the operation completed despite cancellation. On successful cancellation, the operation is not deleted; instead, it becomes an operation with an Operation.error value with a google.rpc.Status.code of 1, corresponding to Code.CANCELLED.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithNameCancelRequestBuilderPostQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
#nullable restore
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            /// <summary>V1 error format.</summary>
#nullable restore
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public class WithNameCancelRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Operations.WithNameCancel.WithNameCancelRequestBuilder.WithNameCancelRequestBuilderPostQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
