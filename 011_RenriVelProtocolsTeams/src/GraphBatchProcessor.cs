/*
 * Sends a keyed set of Graph requests as JSON batches and repeats the batch until every step has a
 * final answer. Each round rebuilds the batch from the requests still pending. It stores accepted
 * responses by step id and removes those ids from the caller's dictionary, so the dictionary
 * passed in is emptied as steps finish. Throttled (429) and 5xx steps stay pending and set the
 * wait before the next round. After five rounds such a step throws HttpResponseException, and any
 * other unaccepted status throws at once. MapResponse later turns one stored response into a
 * model.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Microsoft.Graph;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using RenriVel.Protocols.Common;

namespace RenriVel.Protocols.Teams;

internal class GraphBatchProcessor
{
    /// <summary>
    /// Only OK counts as success unless callers add codes to this list; steps with these codes go
    /// into the results.
    /// </summary>
    public List<HttpStatusCode> SuccessStatusCodes { get; } = [ HttpStatusCode.OK ];
    /// <summary>
    /// When true, 4xx steps other than 401 are returned to the caller instead of aborting the
    /// batch.
    /// </summary>
    public bool ReturnFailedSteps { get; init; } = false;
    
    public async Task<Dictionary<string, HttpResponseMessage>> GetBatchResponse(
        GraphServiceClient client, 
        Dictionary<string, RequestInformation> requests, 
        CancellationToken cancellationToken)
    {
        Dictionary<string, HttpResponseMessage> results = new ();
        int maxRetry = 5;
        for (int i = 0; i < maxRetry; i++) 
        {
            // Built fresh each round so only the steps still left in requests are sent again.
            BatchRequestContentCollection batchContent = new (client);
       
            foreach(var request in requests)
            {
                await batchContent.AddBatchRequestStepAsync(request.Value, request.Key);
            } 
            
            var batchResponse = await client.Batch.PostAsync(batchContent, cancellationToken);
            var responseIds = await batchResponse.GetResponsesStatusCodesAsync();

            // Holds the longest wait asked for by any throttled or failed step in this round.
            int retryAfter = 0;
            foreach (var responseId in responseIds)
            {
                var response = await batchResponse.GetResponseByIdAsync(responseId.Key);
                if (SuccessStatusCodes.Contains(response.StatusCode))
                {
                    results[responseId.Key] = response;
                    // Removing the id keeps the step out of the next round's batch and lets the
                    // empty check below end the loop.
                    requests.Remove(responseId.Key);
                }
                else if (response.StatusCode == (HttpStatusCode)429)
                {
                    if (i + 1 >= maxRetry)
                    {
                        throw new HttpResponseException(response);
                    }

                    if (response.Headers.TryGetValues("Retry-After", out var waitTimes) && 
                        int.TryParse(waitTimes.FirstOrDefault(), out var seconds))
                    {
                        // Retry-After seconds become milliseconds; for example, steps asking for 2
                        // and 7 seconds give 7000 ms.
                        retryAfter = Math.Max(seconds * 1000, retryAfter);
                    }
                    else
                    {
                        retryAfter = Math.Max(5000, retryAfter);
                    }                   
                }
                else if (response.StatusCode is >= HttpStatusCode.InternalServerError and <= HttpStatusCode.GatewayTimeout)
                {
                    if (i + 1 >= maxRetry)
                    {
                        throw new HttpResponseException(response);
                    }
                    // The 5xx wait grows with the round: 500 ms after the first, 1000 after the
                    // second, up to 2000 after the fourth.
                    retryAfter = Math.Max(500 * (i + 1), retryAfter);
                }
                else if (ReturnFailedSteps && IsStepFailure(response.StatusCode))
                {
                    results[responseId.Key] = response;
                    requests.Remove(responseId.Key);
                }
                else 
                {
                    // Any other status aborts the whole batch, for example 401, a 3xx, or a 4xx
                    // when ReturnFailedSteps is false.
                    throw new HttpResponseException(response);
                }
            }

            if (requests.Count == 0)
            {
                return results;
            }

            // Sleeps for the largest wait collected above before resending the remaining steps.
            await Task.Delay(retryAfter, cancellationToken);
        }            
        return results;
    }

    /// <summary>
    /// True for 400–499 except 401.
    /// </summary>
    private static bool IsStepFailure(HttpStatusCode statusCode)
        => statusCode is >= HttpStatusCode.BadRequest and < HttpStatusCode.InternalServerError
           && statusCode != HttpStatusCode.Unauthorized;

    public async Task<T> MapResponse<T>(HttpResponseMessage response) 
        where T: IParsable, new()
    {
        var customErrors = new Dictionary<string, ParsableFactory<IParsable>>();
        // Uses Kiota's ResponseHandler with a null argument and an empty error map to read the
        // stored HTTP response as T.
        var responseHandler = new ResponseHandler<T>(null);
        return await responseHandler.HandleResponseAsync<HttpResponseMessage, T>(response, customErrors);
    }
}
