/*
 * Wraps another Kiota request adapter and forwards every member to it, adding only a default error
 * mapping for send calls that pass none. The constructor fixes that default once: either the
 * caller's dictionary or a Graph mapping that parses any 4XX or 5XX response body with
 * ODataError's factory. Each send method passes a non-null caller mapping through unchanged and
 * otherwise substitutes the stored default. Disposing the wrapper disposes the wrapped adapter
 * when it implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;

namespace RenriVel.Protocols.MSGraph
{
    internal sealed class MSGraphErrorMappingRequestAdapter : IRequestAdapter, IDisposable
    {
        private readonly IRequestAdapter baseAdapter;
        private readonly Dictionary<string, ParsableFactory<IParsable>> defaultErrorMapping;

        /// <summary>
        /// Expression-bodied, so each read builds a new dictionary and no two adapters built with
        /// the default share one instance.
        /// </summary>
        internal static Dictionary<string, ParsableFactory<IParsable>> GraphErrorMapping =>
            new Dictionary<string, ParsableFactory<IParsable>>()
            {
                { "4XX", ODataError.CreateFromDiscriminatorValue },
                { "5XX", ODataError.CreateFromDiscriminatorValue }
            };

        public MSGraphErrorMappingRequestAdapter(IRequestAdapter baseAdapter, Dictionary<string, ParsableFactory<IParsable>> defaultErrorMapping = null)
        {
            this.baseAdapter = baseAdapter;
            // Only null selects the Graph mapping; an empty dictionary is not null, so it is kept
            // and passed on in its place.
            this.defaultErrorMapping = defaultErrorMapping ?? GraphErrorMapping;
        }

        public ISerializationWriterFactory SerializationWriterFactory => this.baseAdapter.SerializationWriterFactory;

        /// <summary>
        /// The setter writes through, so changing BaseUrl here also changes it on the wrapped
        /// adapter.
        /// </summary>
        public string BaseUrl { get => this.baseAdapter.BaseUrl; set => this.baseAdapter.BaseUrl = value; }

        public Task<T> ConvertToNativeRequestAsync<T>(RequestInformation requestInfo, CancellationToken cancellationToken = default(CancellationToken)) => this.baseAdapter.ConvertToNativeRequestAsync<T>(requestInfo, cancellationToken);

        public void EnableBackingStore(IBackingStoreFactory backingStoreFactory) => this.baseAdapter.EnableBackingStore(backingStoreFactory);

        /// <summary>
        /// A caller's mapping replaces the default whole rather than merging with it: a dictionary
        /// holding only "404" carries no "5XX" entry, while a null mapping sends both "4XX" and
        /// "5XX".
        /// </summary>
        public Task<ModelType> SendAsync<ModelType>(RequestInformation requestInfo, ParsableFactory<ModelType> factory, Dictionary<string, ParsableFactory<IParsable>> errorMapping = null, CancellationToken cancellationToken = default(CancellationToken)) where ModelType : IParsable => this.baseAdapter.SendAsync<ModelType>(requestInfo, factory, errorMapping ?? this.defaultErrorMapping, cancellationToken);

        public Task<IEnumerable<ModelType>> SendCollectionAsync<ModelType>(RequestInformation requestInfo, ParsableFactory<ModelType> factory, Dictionary<string, ParsableFactory<IParsable>> errorMapping = null, CancellationToken cancellationToken = default(CancellationToken)) where ModelType : IParsable => this.baseAdapter.SendCollectionAsync<ModelType>(requestInfo, factory, errorMapping ?? this.defaultErrorMapping, cancellationToken);

        /// <summary>
        /// Primitive and no-content sends use the same null-or-default rule for their error
        /// mapping.
        /// </summary>
        public Task<IEnumerable<ModelType>> SendPrimitiveCollectionAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] ModelType>(RequestInformation requestInfo, Dictionary<string, ParsableFactory<IParsable>> errorMapping = null, CancellationToken cancellationToken = default(CancellationToken)) => this.baseAdapter.SendPrimitiveCollectionAsync<ModelType>(requestInfo, errorMapping ?? this.defaultErrorMapping, cancellationToken);

        public Task<ModelType> SendPrimitiveAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] ModelType>(RequestInformation requestInfo, Dictionary<string, ParsableFactory<IParsable>> errorMapping = null, CancellationToken cancellationToken = default(CancellationToken)) => this.baseAdapter.SendPrimitiveAsync<ModelType>(requestInfo, errorMapping ?? this.defaultErrorMapping, cancellationToken);

        public Task SendNoContentAsync(RequestInformation requestInfo, Dictionary<string, ParsableFactory<IParsable>> errorMapping = null, CancellationToken cancellationToken = default(CancellationToken)) => this.baseAdapter.SendNoContentAsync(requestInfo, errorMapping ?? this.defaultErrorMapping, cancellationToken);

        /// <summary>
        /// The wrapper takes ownership of the wrapped adapter on disposal; if that adapter is not
        /// IDisposable, this does nothing.
        /// </summary>
        public void Dispose()
        {
            (this.baseAdapter as IDisposable)?.Dispose();
        }
    }
}
