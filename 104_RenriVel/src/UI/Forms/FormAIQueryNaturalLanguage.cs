/*
 * Turns a typed natural-language prompt into a ConvertSearchQueryResponse for the chosen search
 * item type, inside the generic AI query dialog. GenerateResultAsync builds a conversion context
 * and collects the known category names, then hands both to ConvertNaturalLanguageQueryAsync. The
 * context comes from the injected chat service when there is one, otherwise from the form itself.
 * The conversion asks once, and if that answer is not final it resolves the requested contacts and
 * asks a second time with the matches. AI errors are shown to the user before being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.Storage.Application;
using RenriVel.UI.AI;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.TextBox;
using RenriVel.Accounts;
using AIResources = RenriVel.Protocols.AI.Resources;

namespace RenriVel.UI.Forms
{
	public class FormAIQueryNaturalLanguage : FormAIQueryGeneric<ConvertSearchQueryResponse>
	{
		private readonly SearchItemType searchItemType;
		private readonly IAccount preferredAccount;
		private readonly IChatAIService chatService;

		/// <summary>
		/// Leaves chatService null, so GenerateResultAsync builds the context from this form;
		/// searchItemType keeps its enum default and there is no preferred account.
		/// </summary>
		public FormAIQueryNaturalLanguage()
		{
			chatService = null;
		}

		public FormAIQueryNaturalLanguage(IChatAIService chatService, SearchItemType searchItemType, IAccount preferredAccount = null)
		{
			this.chatService = chatService;
			this.searchItemType = searchItemType;
			this.preferredAccount = preferredAccount;
		}

		protected override string GetTitle()
		{
			return Resources.UI.Forms.AIQueryNaturalLanguage_Title;
		}

		protected override string GetPlaceholderText()
		{
			return Resources.UI.Forms.AIQueryNaturalLanguage_PromptPlaceholder;
		}

		protected override string GetConfirmButtonText()
		{
			return Resources.UI.Forms.AIQueryNaturalLanguage_ConfirmButton;
		}

		protected override string GetLabelPrompt()
		{
			return Resources.UI.Forms.AIQueryNaturalLanguage_LabelPlaceholder;
		}

		protected override IEnumerable<ControlTextSuggestionTextBox.TextSuggestion> GetSuggestions()
		{
			// Suggestions appear only when the trimmed prompt is exactly "?"; any other text
			// yields an empty sequence.
			if (text_Prompt.Text.Trim() == "?")
			{
				yield return new ControlTextSuggestionTextBox.TextSuggestion(AIResources.Base.NaturalQuerySuggestion1);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(AIResources.Base.NaturalQuerySuggestion2);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(AIResources.Base.NaturalQuerySuggestion3);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(AIResources.Base.NaturalQuerySuggestion4);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(AIResources.Base.NaturalQuerySuggestion5);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(AIResources.Base.NaturalQuerySuggestion6);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(AIResources.Base.NaturalQuerySuggestion7);
			}
		}

		protected override async Task<ConvertSearchQueryResponse> GenerateResultAsync(string prompt, CancellationToken cancellationToken)
		{
			ConvertSearchQueryResponse result;

			try
			{
				result = await ConvertNaturalLanguageQueryAsync(
					prompt,
					this.searchItemType,
					this.GetAvailableTags(),
					this.chatService != null
						? new OpenAINaturalLanguageContext(this.chatService, this.preferredAccount)
						: new OpenAINaturalLanguageContext(this, this.preferredAccount),
					cancellationToken
				).ConfigureAwait(false);
			}
			catch (AIException aiException)
			{
				// ConfigureAwait(false) lets this catch run off the UI thread, so the error dialog
				// is marshalled through Invoke; the rethrow still hands the original exception to
				// the caller.
				Invoke(() => Program.LicensingManager.Source.ShowAIError(this, aiException));
				throw;
			}

			return result;
		}

		internal static async Task<ConvertSearchQueryResponse> ConvertNaturalLanguageQueryAsync(string prompt, SearchItemType itemType, string[] availableTags, INaturalLanguageQueryConversionContext conversionContext, CancellationToken cancellationToken)
		{
			// The first request carries no lookup results (null), letting the service either
			// answer directly or ask for contacts to resolve.
			var firstResponse = await conversionContext.ConvertNaturalLanguageQuery(prompt, itemType, availableTags, null, cancellationToken).ConfigureAwait(false);

			if (HasFinalResult(firstResponse))
				return firstResponse;

			var lookupRequests = firstResponse?.LookupRequests;
			// A non-final answer must come with at least one lookup, and every lookup must be a
			// "contact" (trimmed, case-insensitive) with a non-blank query; a null first response
			// also ends here.
			if (lookupRequests == null || lookupRequests.Count <= 0 || lookupRequests.Any(request => !string.Equals(request?.EntityType?.Trim(), "contact", StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(request.Query)))
				throw new InvalidOperationException("invalid lookup requests");

			var lookupResults = new List<RulePromptEntityLookupResult>(lookupRequests.Count);
			foreach (var lookupRequest in lookupRequests)
			{
				lookupResults.Add(new RulePromptEntityLookupResult
				{
					EntityType = lookupRequest.EntityType,
					Query = lookupRequest.Query,
					Match = conversionContext.ResolveContact(lookupRequest.Query.Trim(), cancellationToken)
				});
			}

			var secondResponse = await conversionContext
				.ConvertNaturalLanguageQuery(prompt, itemType, availableTags, lookupResults, cancellationToken)
				.ConfigureAwait(false);

			// The second answer must be final and must not ask for more lookups, so the conversion
			// never takes more than two round trips.
			if (!HasFinalResult(secondResponse) || secondResponse.LookupRequests is {Count: > 0})
				throw new InvalidOperationException("invalid search query response");


			return secondResponse;
		}

		/// <summary>
		/// A response counts as final when it has a non-blank Query or a non-null Folder; a null
		/// response is not final, and NotNullWhen tells callers it is non-null after true.
		/// </summary>
		private static bool HasFinalResult([NotNullWhen(true)] ConvertSearchQueryResponse response)
		{
			if (!string.IsNullOrWhiteSpace(response?.Query))
				return true;
			if (response?.Folder is not null)
				return true;
			return false;
		}

		private string[] GetAvailableTags()
		{
			ItemType itemType;
			switch (searchItemType)
			{
				case SearchItemType.Mail:
					itemType = ItemType.Mail;
					break;

				case SearchItemType.Event:
					itemType = ItemType.Event;
					break;

				case SearchItemType.Contact:
					itemType = ItemType.Contact;
					break;

				case SearchItemType.Task:
					itemType = ItemType.Task;
					break;

				// Any other SearchItemType falls back to mail categories.
				default:
					itemType = ItemType.Mail;
					break;
			}

			// Only Regular categories from all accounts are kept and null names are dropped; names
			// differing only in case collapse to the first one seen, so "Work" and "work" give one
			// entry.
			return CommonOperations.GetUICategories(itemType, Array.Empty<string>(), Program.AccountManager.AllAccounts).ToList()
				.Where(category => category.Type == UICategory.UICategoryType.Regular).Select(category => category.CategoryName).OfType<string>()
				.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
		}
	}
}
