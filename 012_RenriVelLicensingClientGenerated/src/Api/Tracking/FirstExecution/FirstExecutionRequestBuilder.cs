#pragma warning disable CS0618
using RenriVel.Licensing.Client.Generated.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Licensing.Client.Generated.Api.Tracking.FirstExecution {
    /// <summary>
    /// Builds and executes requests for operations under \api\Tracking\first-execution
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class FirstExecutionRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new FirstExecutionRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public FirstExecutionRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Tracking/first-execution", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new FirstExecutionRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public FirstExecutionRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Tracking/first-execution", rawUrl) {
        }
        /// <summary>
        /// Registers the first execution tracking
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ProblemDetails">When receiving a 4XX or 5XX status code</exception>
        public async Task PostAsync(FirstExecutionTrackingData body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The null check runs before any request is built, so a missing body fails fast with
            // ArgumentNullException and nothing reaches the network.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // Building goes through ToPostRequestInformation so the URL, headers and JSON body are
            // identical whether callers send directly or build the request themselves.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // "XXX" is a catch-all key: any 4XX or 5XX status is deserialized as ProblemDetails
            // and thrown, rather than mapping individual codes.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::RenriVel.Licensing.Client.Generated.Models.ProblemDetails.CreateFromDiscriminatorValue},
            };
            // SendNoContentAsync discards any response body; success is signalled only by the task
            // completing without an exception.
            await base.RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Registers the first execution tracking
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        public RequestInformation ToPostRequestInformation(FirstExecutionTrackingData body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default) {
            // The same null check is repeated here because this method is public and can be called
            // on its own, not only from PostAsync.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Caller configuration is applied before the Accept header, and TryAdd does not
            // overwrite, so an Accept header set by the caller wins.
            requestInfo.Configure(requestConfiguration);
            // Plain text is listed first, so a server may answer with text even though errors are
            // parsed as JSON.
            requestInfo.Headers.TryAdd("Accept", "text/plain, application/json, text/json");
            // The body is serialized through the adapter's JSON serializer, so the content type
            // here must match a serializer registered on that adapter.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns><see cref="FirstExecutionRequestBuilder"/></returns>
        public FirstExecutionRequestBuilder WithUrl(string rawUrl) {
            // The new builder keeps only the raw URL and the adapter; path parameters such as the
            // base URL are not carried over.
            return new FirstExecutionRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class FirstExecutionRequestBuilderPostRequestConfiguration : RequestConfiguration<DefaultQueryParameters> {
        }
    }
}
#pragma warning restore CS0618
