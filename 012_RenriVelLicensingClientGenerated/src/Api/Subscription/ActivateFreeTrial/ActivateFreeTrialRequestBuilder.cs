#pragma warning disable CS0618
using RenriVel.Licensing.Client.Generated.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Licensing.Client.Generated.Api.Subscription.ActivateFreeTrial {
    /// <summary>
    /// Builds and executes requests for operations under \api\Subscription\activate-free-trial
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ActivateFreeTrialRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new ActivateFreeTrialRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ActivateFreeTrialRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Subscription/activate-free-trial", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new ActivateFreeTrialRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ActivateFreeTrialRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Subscription/activate-free-trial", rawUrl) {
        }
        /// <summary>
        /// Activates free trial. User must be logged-in with valid email
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A Task&lt;string&gt;</returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 400 status code</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 404 status code</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 500 status code</exception>
        public async Task<string?> PostAsync(ClientIdentificationDtoWithVersion body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // A null body throws ArgumentNullException before any request is built or sent.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Only 400, 404 and 500 are mapped to ErrorDto; other error statuses are not
            // deserialized through this mapping.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"400", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
                {"404", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
                {"500", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
            };
            // The response is read as a primitive string, and the result is nullable, so callers
            // must handle null as well as an empty string.
            return await base.RequestAdapter.SendPrimitiveAsync<string?>(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Activates free trial. User must be logged-in with valid email
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        public RequestInformation ToPostRequestInformation(ClientIdentificationDtoWithVersion body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default) {
            // Repeated here because this public method can be called without going through
            // PostAsync.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Caller configuration is applied first; TryAdd below leaves any Accept header the
            // caller already set in place.
            requestInfo.Configure(requestConfiguration);
            // JSON is preferred, with plain text at lower weight q=0.9, to match a string result
            // the server may send either way.
            requestInfo.Headers.TryAdd("Accept", "application/json, text/plain;q=0.9");
            // The identification DTO is serialized as JSON through the adapter, which must have a
            // JSON serializer registered.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns><see cref="ActivateFreeTrialRequestBuilder"/></returns>
        public ActivateFreeTrialRequestBuilder WithUrl(string rawUrl) {
            // Path parameters of this builder are dropped; the raw URL must already be complete.
            return new ActivateFreeTrialRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class ActivateFreeTrialRequestBuilderPostRequestConfiguration : RequestConfiguration<DefaultQueryParameters> {
        }
    }
}
#pragma warning restore CS0618
