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
namespace RenriVel.Sync.Client.Generated.Sync.Push
{
    /// <summary>Builds and executes requests for operations under /sync/push</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class PushRequestBuilder : BaseRequestBuilder
    {
        public PushRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/sync/push", pathParameters)
        {
        }
        public PushRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/sync/push", rawUrl)
        {
        }
        /// <returns>A <see cref="global::RenriVel.Sync.Client.Generated.Models.SyncChangesResponse"/></returns>
        /// <exception cref="global::RenriVel.Sync.Client.Generated.Models.ProblemDetails">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::RenriVel.Sync.Client.Generated.Models.SyncChangesResponse?> PostAsync(global::RenriVel.Sync.Client.Generated.Models.SyncChangesRequest body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "409", global::RenriVel.Sync.Client.Generated.Models.SyncChangesResponse.CreateFromDiscriminatorValue },
                { "4XX", global::RenriVel.Sync.Client.Generated.Models.ProblemDetails.CreateFromDiscriminatorValue },
                { "5XX", global::RenriVel.Sync.Client.Generated.Models.ProblemDetails.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::RenriVel.Sync.Client.Generated.Models.SyncChangesResponse>(requestInfo, global::RenriVel.Sync.Client.Generated.Models.SyncChangesResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        public RequestInformation ToPostRequestInformation(global::RenriVel.Sync.Client.Generated.Models.SyncChangesRequest body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        public global::RenriVel.Sync.Client.Generated.Sync.Push.PushRequestBuilder WithUrl(string rawUrl)
        {
            return new global::RenriVel.Sync.Client.Generated.Sync.Push.PushRequestBuilder(rawUrl, RequestAdapter);
        }
    }
}
#pragma warning restore CS0618
