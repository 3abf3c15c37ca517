/*
 * Converts a natural language prompt into a search query asynchronously, given the item type, the
 * tags available and earlier entity lookup results.
 */
using RenriVel.Protocols.AI;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.UI.AI
{
    internal interface INaturalLanguageQueryConversionContext
    {
        Task<RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryResponse> ConvertNaturalLanguageQuery(string prompt, RenriVel.Protocols.AI.zaltaVikService.SearchItemType itemType, string[] availableTags, IReadOnlyList<RulePromptEntityLookupResult> lookupResults, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike the conversion call, contact resolution is synchronous even though it takes a
        /// cancellation token.
        /// </summary>
        RulePromptEntityLookupMatch ResolveContact(string query, CancellationToken cancellationToken);
    }
}
