/*
 * Wraps another Kiota IRequestAdapter and adds retries to each of the send methods. Serialization,
 * base URL, native-request conversion and backing-store setup are passed straight through. Each
 * send becomes a delegate that takes the cancellation token, and SendWithRetry runs it up to five
 * times. An ApiException with status 500–504 waits a growing 500 ms step, and a 429 waits for its
 * Retry-After seconds or a growing 5 s step. The fifth such failure is rethrown, and any other
 * exception passes through at once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;

namespace RenriVel.Protocols.Teams;

internal class GraphRetryDecorator(IRequestAdapter baseAdapter) : IRequestAdapter
{
    public ISerializationWriterFactory SerializationWriterFactory => baseAdapter.SerializationWriterFactory;

    public string BaseUrl
    {
        get => baseAdapter.BaseUrl; 
        // The setter writes through, so the wrapper and the inner adapter always share one base
        // URL.
        set => baseAdapter.BaseUrl = value;
    }
    
    public Task<T?> ConvertToNativeRequestAsync<T>(RequestInformation requestInfo, CancellationToken cancellationToken = new ())
    {
        return baseAdapter.ConvertToNativeRequestAsync<T>(requestInfo, cancellationToken);
    }

    public void EnableBackingStore(IBackingStoreFactory backingStoreFactory)
    {
        baseAdapter.EnableBackingStore(backingStoreFactory);
    }

    public Task<ModelType?> SendAsync<ModelType>(RequestInformation requestInfo, ParsableFactory<ModelType> factory,
        Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null, CancellationToken cancellationToken = new ()) 
        where ModelType : IParsable
    {
        // The same requestInfo object is resent on each attempt.
        return SendWithRetry(ct => baseAdapter.SendAsync(requestInfo, factory, errorMapping, ct), cancellationToken);
    }

    public Task<IEnumerable<ModelType>?> SendCollectionAsync<ModelType>(RequestInformation requestInfo,
        ParsableFactory<ModelType> factory, Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null,
        CancellationToken cancellationToken = new ()) 
        where ModelType : IParsable
    {
        return SendWithRetry(ct => baseAdapter.SendCollectionAsync(requestInfo, factory, errorMapping, ct), cancellationToken);
    }

    public Task<IEnumerable<ModelType>?> SendPrimitiveCollectionAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] ModelType>(RequestInformation requestInfo,
        Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null,
        CancellationToken cancellationToken = new ())
    {
        return SendWithRetry(ct => baseAdapter.SendPrimitiveCollectionAsync<ModelType>(requestInfo, errorMapping, ct), cancellationToken);
    }

    public Task<ModelType?> SendPrimitiveAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] ModelType>(RequestInformation requestInfo, 
        Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null,
        CancellationToken cancellationToken = new ())
    {
        return SendWithRetry(ct => baseAdapter.SendPrimitiveAsync<ModelType>(requestInfo, errorMapping, ct),  cancellationToken);
    }

    public Task SendNoContentAsync(RequestInformation requestInfo,
        Dictionary<string, ParsableFactory<IParsable>>? errorMapping = null, CancellationToken cancellationToken = new ())
    {
        // SendNoContentAsync has no result, so the delegate returns true only to fit
        // SendWithRetry's Task<T?> shape.
        return SendWithRetry(async ct => { await baseAdapter.SendNoContentAsync(requestInfo, errorMapping, ct); return true; },
            cancellationToken);
    }
            
    private async Task<T?> SendWithRetry<T>(Func<CancellationToken, Task<T?>> func, CancellationToken cancellationToken)
    {
        // Counts attempts, not retries: one first try plus up to four repeats.
        int retryCount = 5;
        for (int i = 0; i < retryCount; i++)
        {
            try
            {
                return await func(cancellationToken);
            }
            catch (ApiException ex) when(ex.ResponseStatusCode >= 500 && ex.ResponseStatusCode <= 504)
            {
                // On the last attempt the original exception is rethrown with its stack trace.
                if (i + 1 >= retryCount)
                {
                    throw;
                }
                // Waits 500, 1000, 1500 and 2000 ms before attempts two to five.
                await Task.Delay(500 * (i + 1), cancellationToken);
            }
            catch (ApiException ex) when(ex.ResponseStatusCode == 429)
            {
                if (i + 1 >= retryCount)
                {
                    throw;
                }
                    
                // The default wait is 5, 10, 15 or 20 seconds, but a Retry-After value replaces
                // it; for example, "2" gives 2000 ms even on a later attempt.
                int waitTime = 5000 * (i + 1);
                // Only whole seconds are parsed; any other Retry-After form keeps the default
                // wait.
                if (ex.ResponseHeaders.TryGetValue("Retry-After", out var values) && 
                    int.TryParse(values.FirstOrDefault(), out var seconds))
                {
                    waitTime = seconds * 1000;
                }

                await Task.Delay(waitTime, cancellationToken);
            }
        }
        // Each path through the last attempt returns or throws, so the loop above does not reach
        // this line.
        return default;
    }
}
