// Request builder of the sync service's client (RenriVel.Sync.Client.Generated), whose generated code is not in
// the first commit: written as the Kiota generator writes it, for the endpoints the sync code calls.
#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Sync.Client.Generated.User.Keys
{
    /// <summary>Builds and executes requests for operations under /user/keys</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class KeysRequestBuilder : BaseRequestBuilder
    {
        public KeysRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/user/keys", pathParameters)
        {
        }
        public KeysRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/user/keys", rawUrl)
        {
        }
        /// <returns>A <see cref="global::RenriVel.Sync.Client.Generated.Models.UserKeysResponse"/></returns>
        /// <exception cref="global::RenriVel.Sync.Client.Generated.Models.ProblemDetails">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::RenriVel.Sync.Client.Generated.Models.UserKeysResponse?> GetAsync(Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "4XX", global::RenriVel.Sync.Client.Generated.Models.ProblemDetails.CreateFromDiscriminatorValue },
                { "5XX", global::RenriVel.Sync.Client.Generated.Models.ProblemDetails.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::RenriVel.Sync.Client.Generated.Models.UserKeysResponse>(requestInfo, global::RenriVel.Sync.Client.Generated.Models.UserKeysResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        public global::RenriVel.Sync.Client.Generated.User.Keys.KeysRequestBuilder WithUrl(string rawUrl)
        {
            return new global::RenriVel.Sync.Client.Generated.User.Keys.KeysRequestBuilder(rawUrl, RequestAdapter);
        }
    }
}
#pragma warning restore CS0618
