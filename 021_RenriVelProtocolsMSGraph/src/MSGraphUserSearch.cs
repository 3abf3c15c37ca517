/*
 * Searches users by display name or mail through Graph and returns at most maxResults matches,
 * with only display name, mail and principal name filled in.
 */
using Microsoft.Graph;
using Microsoft.Graph.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.MSGraph;

internal static class MSGraphUserSearch
{
    public static async Task<IList<Microsoft.Graph.Models.User>> SearchAsync(
        GraphServiceClient graphServiceClient,
        string searchText,
        int maxResults,
        CancellationToken cancellationToken)
    {
        var response = await graphServiceClient.Users.GetAsync(requestConfiguration =>
        {
            requestConfiguration.QueryParameters.Search = $"\"displayName:{searchText}\" OR \"mail:{searchText}\"";
            requestConfiguration.QueryParameters.Select = ["displayName", "mail", "userPrincipalName"];
            requestConfiguration.QueryParameters.Top = maxResults;
            requestConfiguration.QueryParameters.Count = true;
            // Graph accepts $search on users only as an advanced query, which needs this header
            // together with the count flag.
            requestConfiguration.Headers.Add("ConsistencyLevel", "eventual");
        }, cancellationToken: cancellationToken).ConfigureAwait(false);

        // A missing response or value list yields an empty list, never null.
        return response?.Value ?? [] ;
    }
}
