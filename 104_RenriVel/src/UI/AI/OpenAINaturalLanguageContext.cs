/*
 * Answers the query conversion's two needs: it sends a prompt to a chat AI service, either handed
 * in or fetched from the program's service manager on first use, and it looks up a contact by
 * picking the best scored address-book suggestion that carries a mail address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AI.zaltaVikService;

namespace RenriVel.UI.AI
{
    /// <summary>
    /// Converts a prompt through the chat AI service: the one given, or the configured one (asked
    /// for on the owner window when the conversion starts). Contacts are resolved from the address
    /// book suggestions.
    /// </summary>
    internal sealed class OpenAINaturalLanguageContext : INaturalLanguageQueryConversionContext
    {
        private readonly IWin32Window owner;
        private readonly IAccount preferredAccount;
        /// <summary>
        /// Not readonly: the owner-window constructor leaves it null and the first conversion fills
        /// it, and later conversions reuse it.
        /// </summary>
        private IChatAIService chatService;

        public OpenAINaturalLanguageContext(IWin32Window owner, IAccount preferredAccount)
        {
            this.owner = owner;
            this.preferredAccount = preferredAccount;
        }

        public OpenAINaturalLanguageContext(IChatAIService chatService, IAccount preferredAccount)
        {
            this.chatService = chatService;
            this.preferredAccount = preferredAccount;
        }

        public Task<ConvertSearchQueryResponse> ConvertNaturalLanguageQuery(string prompt, SearchItemType itemType, string[] availableTags, IReadOnlyList<RulePromptEntityLookupResult> lookupResults, CancellationToken cancellationToken)
        {
            // With no service and none obtainable (AI off, no manager or no usable configuration),
            // the conversion ends as cancelled rather than with an error; reconfiguration is not
            // forced, so no settings open.
            if (chatService == null && !AISettingsUtils.TryGetChatService(Program.AIServiceManager, owner, out chatService))
                throw new OperationCanceledException(cancellationToken);

            return chatService.ConvertNaturalLanguageQuery(prompt, itemType, availableTags, lookupResults, cancellationToken);
        }

        public RulePromptEntityLookupMatch ResolveContact(string query, CancellationToken cancellationToken)
        {
            // Checked once, before the suggestion lookup, which itself is given no token.
            cancellationToken.ThrowIfCancellationRequested();
            // The best scored suggestion that has an address.
            var suggestion = RenriVel.UI.Contacts.EmailSuggestionProvider.GetSuggestions(query, 10, true)
                .Where(s => s.MailAddress != null && !string.IsNullOrEmpty(s.MailAddress.Address))
                .OrderByDescending(s => s.Score)
                .FirstOrDefault();
            if (suggestion == null)
                return null;

            // The display name falls back to the suggestion's caption when the address carries no
            // name.
            return new RulePromptEntityLookupMatch
            {
                ExactValue = suggestion.MailAddress.Address,
                DisplayName = string.IsNullOrEmpty(suggestion.MailAddress.Name) ? suggestion.Caption : suggestion.MailAddress.Name,
                Description = suggestion.Detail
            };
        }
    }
}
