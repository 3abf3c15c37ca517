// Stand-in for what Microsoft.Graph.Beta (not served by any registry here) has beyond the served Microsoft.Graph
// 5.x package: the user's request builder with the beta-only /users/{id}/distributionLists segment and its
// request builders (list, item, addMembers, deleteMembers), written as the Kiota generator writes them. They build
// the requests and hand them to the request adapter of the served Graph client, like the v1 builders.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph.Beta.Models;
using Microsoft.Graph.Beta.Users.Item.DistributionLists;
using Microsoft.Graph.Beta.Users.Item.DistributionLists.Item;
using Microsoft.Graph.Beta.Users.Item.DistributionLists.Item.AddMembers;
using Microsoft.Graph.Beta.Users.Item.DistributionLists.Item.DeleteMembers;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;

namespace Microsoft.Graph.Beta.Users.Item
{
    /// <summary>The v1 user request builder with the beta-only distributionLists segment.</summary>
    public class UserItemRequestBuilder : Microsoft.Graph.Users.Item.UserItemRequestBuilder
    {
        /// <summary>
        /// Unlike the generated beta builder, which derives from BaseRequestBuilder and whose
        /// segments all lead to beta builders and models, this one inherits every other segment
        /// from the v1 builder, so only DistributionLists reaches beta types.
        /// </summary>
        public UserItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(pathParameters, requestAdapter) { }
        public UserItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(rawUrl, requestAdapter) { }

        public DistributionListsRequestBuilder DistributionLists => new DistributionListsRequestBuilder(PathParameters, RequestAdapter);
    }
}

namespace Microsoft.Graph.Beta.Users.Item.DistributionLists
{
    public class DistributionListsRequestBuilder : BaseRequestBuilder
    {
        public DistributionListItemRequestBuilder this[string position]
        {
            get
            {
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                urlTplParams.Add("distributionList%2Did", position);
                return new DistributionListItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }

        /// <summary>
        /// Only the path-parameter constructor exists in this stub; the Kiota-generated builders
        /// also take a raw URL and offer WithUrl, which are absent here.
        /// </summary>
        public DistributionListsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter)
            : base(requestAdapter, "{+baseurl}/users/{user%2Did}/distributionLists{?%24count,%24expand,%24filter,%24orderby,%24search,%24select,%24skip,%24top}", pathParameters) { }

        public async Task<DistributionListCollectionResponse?> GetAsync(Action<RequestConfiguration<DistributionListsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> { { "XXX", ODataError.CreateFromDiscriminatorValue } };
            return await RequestAdapter.SendAsync<DistributionListCollectionResponse>(requestInfo, DistributionListCollectionResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        public async Task<DistributionList?> PostAsync(DistributionList body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> { { "XXX", ODataError.CreateFromDiscriminatorValue } };
            return await RequestAdapter.SendAsync<DistributionList>(requestInfo, DistributionList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<DistributionListsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }

        public RequestInformation ToPostRequestInformation(DistributionList body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }

        public class DistributionListsRequestBuilderGetQueryParameters
        {
            [QueryParameter("%24count")] public bool? Count { get; set; }
            [QueryParameter("%24expand")] public string[]? Expand { get; set; }
            [QueryParameter("%24filter")] public string? Filter { get; set; }
            [QueryParameter("%24orderby")] public string[]? Orderby { get; set; }
            [QueryParameter("%24search")] public string? Search { get; set; }
            [QueryParameter("%24select")] public string[]? Select { get; set; }
            [QueryParameter("%24skip")] public int? Skip { get; set; }
            [QueryParameter("%24top")] public int? Top { get; set; }
        }
    }
}

namespace Microsoft.Graph.Beta.Users.Item.DistributionLists.Item
{
    public class DistributionListItemRequestBuilder : BaseRequestBuilder
    {
        public AddMembersRequestBuilder AddMembers => new AddMembersRequestBuilder(PathParameters, RequestAdapter);
        public DeleteMembersRequestBuilder DeleteMembers => new DeleteMembersRequestBuilder(PathParameters, RequestAdapter);

        public DistributionListItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter)
            : base(requestAdapter, "{+baseurl}/users/{user%2Did}/distributionLists/{distributionList%2Did}{?%24expand,%24select}", pathParameters) { }

        public async Task DeleteAsync(Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> { { "XXX", ODataError.CreateFromDiscriminatorValue } };
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        public async Task<DistributionList?> GetAsync(Action<RequestConfiguration<DistributionListItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> { { "XXX", ODataError.CreateFromDiscriminatorValue } };
            return await RequestAdapter.SendAsync<DistributionList>(requestInfo, DistributionList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        public async Task<DistributionList?> PatchAsync(DistributionList body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPatchRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> { { "XXX", ODataError.CreateFromDiscriminatorValue } };
            return await RequestAdapter.SendAsync<DistributionList>(requestInfo, DistributionList.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }

        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<DistributionListItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }

        public RequestInformation ToPatchRequestInformation(DistributionList body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.PATCH, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }

        public class DistributionListItemRequestBuilderGetQueryParameters
        {
            [QueryParameter("%24expand")] public string[]? Expand { get; set; }
            [QueryParameter("%24select")] public string[]? Select { get; set; }
        }
    }
}

namespace Microsoft.Graph.Beta.Users.Item.DistributionLists.Item.AddMembers
{
    public class AddMembersPostRequestBody : IAdditionalDataHolder, IBackedModel, IParsable
    {
        public IDictionary<string, object> AdditionalData { get => BackingStore.Get<IDictionary<string, object>>("AdditionalData") ?? new Dictionary<string, object>(); set => BackingStore.Set("AdditionalData", value); }
        public IBackingStore BackingStore { get; private set; }
        public List<Member>? Members { get => BackingStore?.Get<List<Member>?>("members"); set => BackingStore?.Set("members", value); }
        public AddMembersPostRequestBody() { BackingStore = BackingStoreFactorySingleton.Instance.CreateBackingStore(); AdditionalData = new Dictionary<string, object>(); }
        /// <summary>
        /// The parseNode argument is ignored, so null gives a new body here, whereas the
        /// Kiota-generated factory throws ArgumentNullException for it.
        /// </summary>
        public static AddMembersPostRequestBody CreateFromDiscriminatorValue(IParseNode parseNode) => new AddMembersPostRequestBody();
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() => new Dictionary<string, Action<IParseNode>>
        {
            { "members", n => { Members = n.GetCollectionOfObjectValues<Member>(Member.CreateFromDiscriminatorValue)?.AsList(); } },
        };
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<Member>("members", Members);
            writer.WriteAdditionalData(AdditionalData);
        }
    }

    public class AddMembersRequestBuilder : BaseRequestBuilder
    {
        public AddMembersRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter)
            : base(requestAdapter, "{+baseurl}/users/{user%2Did}/distributionLists/{distributionList%2Did}/addMembers", pathParameters) { }

        /// <summary>
        /// Only the POST request is built: unlike the generated builder there is no PostAsync, so
        /// sending this RequestInformation is left to a request adapter, and no raw-URL constructor
        /// or WithUrl is offered.
        /// </summary>
        public RequestInformation ToPostRequestInformation(AddMembersPostRequestBody body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
    }
}

namespace Microsoft.Graph.Beta.Users.Item.DistributionLists.Item.DeleteMembers
{
    public class DeleteMembersPostRequestBody : IAdditionalDataHolder, IBackedModel, IParsable
    {
        public IDictionary<string, object> AdditionalData { get => BackingStore.Get<IDictionary<string, object>>("AdditionalData") ?? new Dictionary<string, object>(); set => BackingStore.Set("AdditionalData", value); }
        public IBackingStore BackingStore { get; private set; }
        public List<Member>? Members { get => BackingStore?.Get<List<Member>?>("members"); set => BackingStore?.Set("members", value); }
        public DeleteMembersPostRequestBody() { BackingStore = BackingStoreFactorySingleton.Instance.CreateBackingStore(); AdditionalData = new Dictionary<string, object>(); }
        /// <summary>
        /// As in AddMembersPostRequestBody, parseNode is ignored, so null does not throw here as it
        /// does in the generated factory.
        /// </summary>
        public static DeleteMembersPostRequestBody CreateFromDiscriminatorValue(IParseNode parseNode) => new DeleteMembersPostRequestBody();
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() => new Dictionary<string, Action<IParseNode>>
        {
            { "members", n => { Members = n.GetCollectionOfObjectValues<Member>(Member.CreateFromDiscriminatorValue)?.AsList(); } },
        };
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<Member>("members", Members);
            writer.WriteAdditionalData(AdditionalData);
        }
    }

    public class DeleteMembersRequestBuilder : BaseRequestBuilder
    {
        public DeleteMembersRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter)
            : base(requestAdapter, "{+baseurl}/users/{user%2Did}/distributionLists/{distributionList%2Did}/deleteMembers", pathParameters) { }

        /// <summary>
        /// As with addMembers, only the POST request is built here, with no PostAsync to send it.
        /// </summary>
        public RequestInformation ToPostRequestInformation(DeleteMembersPostRequestBody body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
    }
}
