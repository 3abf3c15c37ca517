/*
 * Implements Kiota's IResponseHandler as a handler that reads nothing: every call completes at
 * once with the default value of the requested model type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;

namespace RenriVel.Protocols.Teams;

internal class GraphBatchResponseHandler: IResponseHandler
{
    public Task<ModelType?> HandleResponseAsync<NativeResponseType, ModelType>(NativeResponseType response,
        Dictionary<string, ParsableFactory<IParsable>>? errorMappings)
    {
        return Task.FromResult(default(ModelType));
    }
}
