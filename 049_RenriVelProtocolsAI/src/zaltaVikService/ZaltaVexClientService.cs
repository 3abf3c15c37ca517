/*
 * Points the inherited HTTP client at a fixed API root and makes the token check complete
 * immediately.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Mail;

namespace RenriVel.Protocols.AI.zaltaVikService;

public class ZaltaVexClientService : zaltaVikService
{
    public ZaltaVexClientService(IInteractionController controller, Func<string> getPersonalStringCallback) : base(controller, getPersonalStringCallback)
    {
        // The trailing slash makes relative request paths resolve under the api segment rather
        // than replace it.
        httpClient.BaseAddress = new Uri("https://ai-api.example/api/");
    }

    protected override Task CheckTokenAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
