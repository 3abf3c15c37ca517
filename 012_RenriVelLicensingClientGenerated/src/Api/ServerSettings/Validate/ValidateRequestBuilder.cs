#pragma warning disable CS0618
using RenriVel.Licensing.Client.Generated.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Licensing.Client.Generated.Api.ServerSettings.Validate {
    /// <summary>
    /// Builds and executes requests for operations under \api\ServerSettings\validate
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ValidateRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new ValidateRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ValidateRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ServerSettings/validate", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new ValidateRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ValidateRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ServerSettings/validate", rawUrl) {
        }
        /// <summary>
        /// Validates a protection token
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A Task&lt;string&gt;</returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ValidationErrorDto">When receiving a 400 status code</exception>
        public async Task<string?> PostAsync(Stream body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // A null stream throws before a request is built; the stream is not read or disposed
            // here.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Only a 400 status maps to ValidationErrorDto; other failure codes fall outside this
            // mapping.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"400", global::RenriVel.Licensing.Client.Generated.Models.ValidationErrorDto.CreateFromDiscriminatorValue},
            };
            // The result is a nullable string, so callers should treat null as a possible
            // successful outcome.
            return await base.RequestAdapter.SendPrimitiveAsync<string?>(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Validates a protection token
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        public RequestInformation ToPostRequestInformation(Stream body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default) {
            // Repeated because this public method may be used without PostAsync.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configuration first; TryAdd below keeps a caller-supplied Accept header.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json, text/plain;q=0.9");
            // The stream is sent as raw octet-stream bytes rather than serialized JSON, so its
            // position and contents at send time decide what the server receives.
            requestInfo.SetStreamContent(body, "application/octet-stream");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns><see cref="ValidateRequestBuilder"/></returns>
        public ValidateRequestBuilder WithUrl(string rawUrl) {
            // Only the raw URL and the adapter are kept; earlier path parameters are ignored.
            return new ValidateRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class ValidateRequestBuilderPostRequestConfiguration : RequestConfiguration<DefaultQueryParameters> {
        }
    }
}
#pragma warning restore CS0618
