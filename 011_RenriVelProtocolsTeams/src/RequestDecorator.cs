/*
 * Decorates a Kiota request adapter by rewriting each request before it is passed to the wrapped
 * adapter. Members that do not send requests just forward. Each send method first calls
 * UpdateRequestUrlTemplate, which makes two changes to the RequestInformation. It swaps the known
 * channel-messages delta template for one that also lists $expand. It also moves a deltaLink or
 * nextLink query value into the "request-raw-url" path parameter.
 */
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Teams;

internal class RequestDecorator : IRequestAdapter
{
    /// <summary>
    /// Template query expansion only emits variables named in the template, so without the added
    /// %24expand an expand value set on a delta request would be left out of the URL. Keys must
    /// match the generated template string exactly.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> UrlTemplateMappings = new Dictionary<string, string>
    {
        {
            "{+baseurl}/teams/{team%2Did}/channels/{channel%2Did}/messages/delta(){?%24top,%24skip,%24search,%24filter,%24count,%24select,%24orderby}",
            "{+baseurl}/teams/{team%2Did}/channels/{channel%2Did}/messages/delta(){?%24top,%24skip,%24search,%24filter,%24count,%24select,%24orderby,%24expand}"
        }
    };

    private readonly IRequestAdapter baseAdapter;

    public RequestDecorator(IRequestAdapter baseAdapter)
    {
        this.baseAdapter = baseAdapter;
    }

    public ISerializationWriterFactory SerializationWriterFactory
        => baseAdapter.SerializationWriterFactory;

    public string BaseUrl
        {
        get => baseAdapter.BaseUrl;
        set => baseAdapter.BaseUrl = value;
    }

    public Task<T> ConvertToNativeRequestAsync<T>(
        RequestInformation requestInfo,
        CancellationToken cancellationToken = new())
    {
        return baseAdapter.ConvertToNativeRequestAsync<T>(requestInfo, cancellationToken);
    }

    public void EnableBackingStore(IBackingStoreFactory backingStoreFactory)
    {
        baseAdapter.EnableBackingStore(backingStoreFactory);
    }

    public Task<ModelType> SendAsync<ModelType>(
        RequestInformation requestInfo,
        ParsableFactory<ModelType> factory,
        Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null,
        CancellationToken cancellationToken = new())
        where ModelType : IParsable
    {
        // Every send overload rewrites the request the same way before delegating, so none of them
        // can skip the template and raw-URL changes.
        UpdateRequestUrlTemplate(requestInfo);
        return baseAdapter.SendAsync(requestInfo, factory, errorMapping, cancellationToken);
    }

    public Task<IEnumerable<ModelType>> SendCollectionAsync<ModelType>(
        RequestInformation requestInfo,
        ParsableFactory<ModelType> factory,
        Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null,
        CancellationToken cancellationToken = new())
        where ModelType : IParsable
    {
        UpdateRequestUrlTemplate(requestInfo);
        return baseAdapter.SendCollectionAsync(requestInfo, factory,
            errorMapping, cancellationToken);
    }

    public Task<IEnumerable<ModelType?>?> SendPrimitiveCollectionAsync<
        [DynamicallyAccessedMembers(
            DynamicallyAccessedMemberTypes.PublicFields)]
        ModelType>(
        RequestInformation requestInfo,
        Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null,
        CancellationToken cancellationToken = new())
    {
        UpdateRequestUrlTemplate(requestInfo);
        return baseAdapter.SendPrimitiveCollectionAsync<ModelType>(requestInfo,
            errorMapping, cancellationToken);
    }

    public Task<ModelType?> SendPrimitiveAsync<
        [DynamicallyAccessedMembers(
            DynamicallyAccessedMemberTypes.PublicFields)]
        ModelType>(
        RequestInformation requestInfo,
        Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null,
        CancellationToken cancellationToken = new())
    {
        UpdateRequestUrlTemplate(requestInfo);
        return baseAdapter.SendPrimitiveAsync<ModelType>(requestInfo,
            errorMapping, cancellationToken);
    }

    public Task SendNoContentAsync(
        RequestInformation requestInfo,
        Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null,
        CancellationToken cancellationToken = new())
    {
        UpdateRequestUrlTemplate(requestInfo);
        return baseAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken);
    }

    internal static void UpdateRequestUrlTemplate(RequestInformation requestInfo)
    {
        // Kiota uses the "request-raw-url" path parameter as the complete request URL instead of
        // expanding the template. A stored delta or next link can therefore be followed as given,
        // and removing the query entry stops it from also being written as a query value.
        void SetRawUrl(string queryParameterKey)
        {
            if (requestInfo.QueryParameters.ContainsKey(queryParameterKey))
            {
                requestInfo.PathParameters.Add("request-raw-url",
                    requestInfo.QueryParameters[queryParameterKey]);
                requestInfo.QueryParameters.Remove(queryParameterKey);
            }
        }

        // A template not in the map, or a null template, is left unchanged.
        if (requestInfo.UrlTemplate is not null &&
            UrlTemplateMappings.ContainsKey(requestInfo.UrlTemplate))
            requestInfo.UrlTemplate = UrlTemplateMappings[requestInfo.UrlTemplate];

        // deltaLink is checked first. PathParameters.Add throws on a key that already exists, so a
        // request that carries both links, or already has a raw URL, fails here.
        SetRawUrl("deltaLink");
        SetRawUrl("nextLink");
    }
}
