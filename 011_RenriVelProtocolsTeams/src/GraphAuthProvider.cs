/*
 * Copies the Authorization header from the shared HttpClient's default headers onto each Kiota
 * request that lacks one, so Graph SDK calls carry the same credentials as the client.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Authentication;

namespace RenriVel.Protocols.Teams;

public class GraphAuthProvider : IAuthenticationProvider
{
    private readonly HttpClient client;

    public GraphAuthProvider(HttpClient client)
    {
        this.client = client;
    }

    public Task AuthenticateRequestAsync(RequestInformation request, Dictionary<string, object>? additionalAuthenticationContext = null, CancellationToken cancellationToken = new ())
    {
        if (!request.Headers.ContainsKey("Authorization") 
            && client.DefaultRequestHeaders.Contains("Authorization"))
        {
            // Only the first default value is copied, and a header the request already has is left
            // unchanged.
            request.Headers.Add("Authorization", [client.DefaultRequestHeaders.GetValues("Authorization").First()]);
        }
        return Task.CompletedTask;
    }
}
