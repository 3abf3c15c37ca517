using RenriVel.Licensing.Client.Generated.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System;
namespace RenriVel.Licensing.Client.Generated.Api.Update {
    /// <summary>
    /// Builds and executes requests for operations under \Api\Update
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class UpdateRequestBuilder : BaseRequestBuilder {
        /// <summary>The updatesXml property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Update.UpdatesXml.UpdatesXmlRequestBuilder UpdatesXml { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Update.UpdatesXml.UpdatesXmlRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new UpdateRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UpdateRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Update", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new UpdateRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UpdateRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Update", rawUrl) {
        }
        /// <summary>
        /// This endpoint is intended to use by client applications. It handles requests which come from an application during an update process:
        /// 1) Creates or updates tracking/
        /// 2) Retrieves either an absent update (trackingId and trackingTime are entirely the same as on previous requests and there are no update changing events);
        ///    or a new release info if there is one which is suitable for an application
        /// </summary>
        /// <returns>A string</returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<string?> PostAsync(UpdateRequestData body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // A null body is rejected before any request is built, so no empty POST ever reaches
            // the server.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // The answer is read as a single plain string, and because no error mapping is passed,
            // a failing status surfaces as the adapter's default exception rather than a typed
            // error model.
            return await RequestAdapter.SendPrimitiveAsync<string>(requestInfo, default, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// This endpoint is intended to use by client applications. It handles requests which come from an application during an update process:
        /// 1) Creates or updates tracking/
        /// 2) Retrieves either an absent update (trackingId and trackingTime are entirely the same as on previous requests and there are no update changing events);
        ///    or a new release info if there is one which is suitable for an application
        /// </summary>
        /// <returns>A RequestInformation</returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(UpdateRequestData body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default) {
            // The same null check is kept here because this method is public and can be called on
            // its own to build a request without sending it.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an Accept header already set through requestConfiguration untouched,
            // so a caller's value wins over this default.
            requestInfo.Headers.TryAdd("Accept", "text/plain;q=0.9");
            // The body is set after Configure runs, so the caller's configuration cannot replace
            // the JSON content.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="UpdateRequestBuilder" /></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public UpdateRequestBuilder WithUrl(string rawUrl) {
            // The new builder keeps only the raw URL and the adapter; any path parameters of this
            // builder are dropped.
            return new UpdateRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class UpdateRequestBuilderPostRequestConfiguration : RequestConfiguration<DefaultQueryParameters> {
        }
    }
}
