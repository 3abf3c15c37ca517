using RenriVel.Licensing.Client.Generated.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System;
namespace RenriVel.Licensing.Client.Generated.Api.Update.UpdatesXml {
    /// <summary>
    /// Builds and executes requests for operations under \Api\Update\updates.xml
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class UpdatesXmlRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new UpdatesXmlRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UpdatesXmlRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Update/updates.xml{?Architecture*,FormatVersion*,Lang*,M*,N*,Os*,ProductName*,ProductSubName*,ReportUsage*,Subscription*,TrackingId*,TrackingIds*,TrackingTime*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new UpdatesXmlRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UpdatesXmlRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Update/updates.xml{?Architecture*,FormatVersion*,Lang*,M*,N*,Os*,ProductName*,ProductSubName*,ReportUsage*,Subscription*,TrackingId*,TrackingIds*,TrackingTime*}", rawUrl) {
        }
        /// <summary>
        /// This endpoint is intended to use by client applications. It handles requests which come from an application and do the same things as Update endpoint.
        /// But instead of post with a json body it uses http get request and encodes data in a query string.
        /// </summary>
        /// <returns>A string</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<string?> GetAsync(Action<RequestConfiguration<UpdatesXmlRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // This sends the same update data as the POST but as query parameters; every parameter
            // is optional, and a null property is left out of the URL.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // A 400 response is read as ErrorDto, while "XXX" catches every other failing status
            // and reads it as ProblemDetails.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"400", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
                {"XXX", global::RenriVel.Licensing.Client.Generated.Models.ProblemDetails.CreateFromDiscriminatorValue},
            };
            // A successful response is read as one plain string, just as in the POST version.
            return await RequestAdapter.SendPrimitiveAsync<string>(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// This endpoint is intended to use by client applications. It handles requests which come from an application and do the same things as Update endpoint.
        /// But instead of post with a json body it uses http get request and encodes data in a query string.
        /// </summary>
        /// <returns>A RequestInformation</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<UpdatesXmlRequestBuilderGetQueryParameters>>? requestConfiguration = default) {
            // The query parameters from requestConfiguration fill the template's optional entries;
            // this method adds none of its own.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header the caller set in requestConfiguration.
            requestInfo.Headers.TryAdd("Accept", "text/plain;q=0.9");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="UpdatesXmlRequestBuilder" /></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public UpdatesXmlRequestBuilder WithUrl(string rawUrl) {
            // The raw URL replaces the template, so query parameters set through
            // requestConfiguration are no longer applied to it.
            return new UpdatesXmlRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// This endpoint is intended to use by client applications. It handles requests which come from an application and do the same things as Update endpoint.
        /// But instead of post with a json body it uses http get request and encodes data in a query string.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class UpdatesXmlRequestBuilderGetQueryParameters {
            /// <summary>
            /// All values, numeric-looking ones like FormatVersion and TrackingTime included, are
            /// sent as strings, so the caller formats them; the names map one-to-one to the
            /// template's query keys.
            /// </summary>
            public string? Architecture { get; set; }
            public string? FormatVersion { get; set; }
            public string? Lang { get; set; }
            /// <summary>
            /// M and N are sent under exactly these names and must keep matching the template.
            /// </summary>
            public string? M { get; set; }
            public string? N { get; set; }
            public string? Os { get; set; }
            public string? ProductName { get; set; }
            public string? ProductSubName { get; set; }
            public string? ReportUsage { get; set; }
            public string? Subscription { get; set; }
            public string? TrackingId { get; set; }
            /// <summary>
            /// TrackingIds is a single string, so the caller must join several ids into one value
            /// in whatever form the server expects.
            /// </summary>
            public string? TrackingIds { get; set; }
            public string? TrackingTime { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class UpdatesXmlRequestBuilderGetRequestConfiguration : RequestConfiguration<UpdatesXmlRequestBuilderGetQueryParameters> {
        }
    }
}
