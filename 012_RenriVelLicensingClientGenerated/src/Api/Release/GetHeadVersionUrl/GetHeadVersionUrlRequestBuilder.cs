#pragma warning disable CS0618
using RenriVel.Licensing.Client.Generated.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Licensing.Client.Generated.Api.Release.GetHeadVersionUrl {
    /// <summary>
    /// Builds and executes requests for operations under \api\Release\get-head-version-url
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class GetHeadVersionUrlRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new GetHeadVersionUrlRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GetHeadVersionUrlRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Release/get-head-version-url", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new GetHeadVersionUrlRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GetHeadVersionUrlRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Release/get-head-version-url", rawUrl) {
        }
        /// <summary>
        /// Gets the download url for a given head release
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A Task&lt;$HeadReleaseVersionUrlDto&gt;</returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 400 status code</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 404 status code</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 500 status code</exception>
        public async Task<global::RenriVel.Licensing.Client.Generated.Models.HeadReleaseVersionUrlDto?> PostAsync(GetHeadReleaseDto body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // A null body throws ArgumentNullException before any network call.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // 400, 404 and 500 are each deserialized as ErrorDto and thrown; other error statuses
            // are not mapped here.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"400", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
                {"404", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
                {"500", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
            };
            // The response is parsed as a HeadReleaseVersionUrlDto object; the result is nullable,
            // so an empty body can yield null rather than an exception.
            return await base.RequestAdapter.SendAsync<global::RenriVel.Licensing.Client.Generated.Models.HeadReleaseVersionUrlDto>(requestInfo, global::RenriVel.Licensing.Client.Generated.Models.HeadReleaseVersionUrlDto.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets the download url for a given head release
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        public RequestInformation ToPostRequestInformation(GetHeadReleaseDto body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default) {
            // Public method, so it checks the body itself as well.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Caller configuration is applied before the Accept header, which TryAdd does not
            // overwrite.
            requestInfo.Configure(requestConfiguration);
            // JSON is preferred; text/plain at q=0.9 is accepted as a fallback.
            requestInfo.Headers.TryAdd("Accept", "application/json, text/plain;q=0.9");
            // The request DTO is serialized through the adapter's JSON serializer.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns><see cref="GetHeadVersionUrlRequestBuilder"/></returns>
        public GetHeadVersionUrlRequestBuilder WithUrl(string rawUrl) {
            // Path parameters are not carried over; the raw URL must be complete.
            return new GetHeadVersionUrlRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class GetHeadVersionUrlRequestBuilderPostRequestConfiguration : RequestConfiguration<DefaultQueryParameters> {
        }
    }
}
#pragma warning restore CS0618
