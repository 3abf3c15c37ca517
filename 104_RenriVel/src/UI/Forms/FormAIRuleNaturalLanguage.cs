using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Protocols.AI;
using RenriVel.UI.AI;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Turns a rule described in words into a rule (its UI rule XML in <see cref="FormAIQueryGeneric{TResult}.Result"/>)
	/// through the configured chat AI service; contacts the service asks about are resolved from the
	/// address book.
	/// </summary>
	public class FormAIRuleNaturalLanguage : FormAIQueryGeneric<RulePromptToUiRuleResponse>
	{
		protected override string GetTitle()
		{
			return Resources.UI.Forms.FormCreateRuleOptionAITitle;
		}

		protected override string GetPlaceholderText()
		{
			return Resources.UI.Forms.FormCreateRuleOptionAIDescription;
		}

		protected override string GetConfirmButtonText()
		{
			return Resources.UI.Forms.Ok;
		}

		protected override string GetLabelPrompt()
		{
			return Resources.UI.Forms.FormCreateRuleCaption;
		}

		protected override IEnumerable<ControlTextSuggestionTextBox.TextSuggestion> GetSuggestions()
		{
			// Example prompts are offered when the user types a lone "?", as in the search prompt.
			if (text_Prompt.Text.Trim() == "?")
			{
				yield return new ControlTextSuggestionTextBox.TextSuggestion(Resources.UI.Forms.FormCreateRulePromptSuggestion1);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(Resources.UI.Forms.FormCreateRulePromptSuggestion2);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(Resources.UI.Forms.FormCreateRulePromptSuggestion3);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(Resources.UI.Forms.FormCreateRulePromptSuggestion4);
				yield return new ControlTextSuggestionTextBox.TextSuggestion(Resources.UI.Forms.FormCreateRulePromptSuggestion5);
			}
		}

		/// <summary>
		/// Converts in at most two rounds, as the search prompt does: a first call without lookup
		/// results, then, if the service asked for contacts, a second one that carries the matches.
		/// </summary>
		protected override async Task<RulePromptToUiRuleResponse> GenerateResultAsync(string prompt, CancellationToken cancellationToken)
		{
			if (!AISettingsUtils.TryGetChatService(Program.AIServiceManager, this, out var chatService))
				throw new OperationCanceledException(cancellationToken);

			try
			{
				var firstResponse = await chatService.ConvertRulePromptToUiRuleXml(prompt, null, cancellationToken).ConfigureAwait(false);
				if (!string.IsNullOrWhiteSpace(firstResponse?.UiRuleXml))
					return firstResponse;

				var lookupRequests = firstResponse?.LookupRequests;
				if (lookupRequests == null || lookupRequests.Count <= 0 || lookupRequests.Any(request => !string.Equals(request?.EntityType?.Trim(), "contact", StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(request.Query)))
					throw new InvalidOperationException("invalid lookup requests");

				var context = new OpenAINaturalLanguageContext(chatService, null);
				var lookupResults = lookupRequests.Select(request => new RulePromptEntityLookupResult
				{
					EntityType = request.EntityType,
					Query = request.Query,
					Match = context.ResolveContact(request.Query.Trim(), cancellationToken)
				}).ToList();

				var secondResponse = await chatService.ConvertRulePromptToUiRuleXml(prompt, lookupResults, cancellationToken).ConfigureAwait(false);
				if (string.IsNullOrWhiteSpace(secondResponse?.UiRuleXml) || secondResponse.LookupRequests is { Count: > 0 })
					throw new InvalidOperationException("invalid rule response");

				return secondResponse;
			}
			catch (AIException aiException)
			{
				Invoke(() => Program.LicensingManager.Source.ShowAIError(this, aiException));
				throw;
			}
		}
	}
}
