/*
 * Runs AI email analysis and multi-message summaries, and puts finished results into AICache.
 * Concurrent analysis calls with the same cache key share one in-flight request, tracked in
 * pendingEmailAnalyses until it ends. Summaries are keyed by the messages' IDs.
 * TryGetCachedSummary reads that key, while GenerateSummaryAsync builds a text conversation from
 * ExtractMailContent output, streams the service's lines and stores the joined text only after the
 * stream finishes.
 */
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils.Text;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace RenriVel.UI.AI;

public static class AIService
{
	public static Task<global::RenriVel.Protocols.AI.zaltaVikService.AnalyzeEmailResponse?> AnalyzeEmailAsync(IChatAIService aiClient, MailItem mailItem, string analysisCacheKey, string content, string? language, global::RenriVel.Protocols.AI.zaltaVikService.EmailAnalysisType[] emailAnalysisType, CancellationToken cancellationToken)
	{
		// Each call builds a new Lazy, but only the one stored by GetOrAdd has its Value read, so
		// at most one request starts per key while one is pending.
		var pendingTask = pendingEmailAnalyses.GetOrAdd(analysisCacheKey, new Lazy<Task<global::RenriVel.Protocols.AI.zaltaVikService.AnalyzeEmailResponse?>>(() => RequestEmailAnalysisAsync(aiClient, mailItem, analysisCacheKey, content, language, emailAnalysisType)));
		// WaitAsync lets a caller stop waiting without cancelling the shared request, which runs
		// with CancellationToken.None so other waiters still get the result.
		return pendingTask.Value.WaitAsync(cancellationToken);
	}

	private static async Task<global::RenriVel.Protocols.AI.zaltaVikService.AnalyzeEmailResponse?> RequestEmailAnalysisAsync(IChatAIService aiClient, MailItem mailItem, string analysisCacheKey, string content, string? language, global::RenriVel.Protocols.AI.zaltaVikService.EmailAnalysisType[] emailAnalysisType)
	{
		try
		{
			// To and CC addresses are merged and empty ones dropped; null is sent when none
			// remain.
			var toEmails = mailItem.Envelope.To.Concat(mailItem.Envelope.CC).Select(address => address.Address).Where(address => !string.IsNullOrEmpty(address)).ToArray();

			var result = await aiClient.AnalyzeEmailAsync(mailItem.Envelope.Subject,
				content,
				language,
				mailItem.Envelope.OriginationDate,
				mailItem.Envelope.From.Address,
				toEmails.Length == 0 ? null : toEmails,
				emailAnalysisType,
				CancellationToken.None).ConfigureAwait(false);

			if (result != null)
				AICache.SetEmailAnalysis(analysisCacheKey, result);

			return result;
		}
		finally
		{
			// Removing the key in finally, on success or failure, lets the next call for this key
			// start a fresh request.
			pendingEmailAnalyses.TryRemove(analysisCacheKey, out _);
		}
	}

	public static bool TryGetCachedSummary(IReadOnlyList<IMail> mails, [NotNullWhen(true)] out string? summary)
	{
		summary = null;
		var summaryKey = BuildSummaryKey(mails);
		return summaryKey != null && AICache.TryGetSummary(summaryKey, out summary);
	}

	public static async IAsyncEnumerable<string> GenerateSummaryAsync(IChatAIService service, IReadOnlyList<IMail> mails, string? uiLanguage, [EnumeratorCancellation] CancellationToken cancellationToken)
	{
		var summaryKey = BuildSummaryKey(mails);

		var conversation = await BuildConversationAsync(service, mails, cancellationToken);

		var streamResponse = StringBuilderCache.Acquire(16);
		var lineEnumerator = service.TextTransformAsync(AIInstruction.Summarize, TextLength.Short, Tone.Formal, conversation, uiLanguage, null, cancellationToken);
		await foreach (var line in lineEnumerator)
		{
			cancellationToken.ThrowIfCancellationRequested();

			streamResponse.Append(line);
			yield return line;
		}

		// The summary is cached only when the whole stream is read; if the consumer stops early or
		// cancels, this point is not reached and nothing partial is stored.
		cancellationToken.ThrowIfCancellationRequested();

		var summary = StringBuilderCache.GetStringAndRelease(streamResponse);
		if (summaryKey != null && !string.IsNullOrEmpty(summary))
			AICache.SetSummary(summaryKey, summary);
	}

	private static async Task<string> BuildConversationAsync(IChatAIService service, IReadOnlyList<IMail> mails, CancellationToken cancellationToken)
	{
		string conversation = "";
		int messageIndex = 1;
		foreach (IMail mail in mails)
		{
			string? text = await AICommonOperations.ExtractMailContent(mail, service.MaxTokens, cancellationToken);
			var subject = mail.Envelope.Subject;
			var from = mail.Envelope.From.ToString();
			// A MailItem uses ReceivedDate; other mails use their received date when available,
			// and otherwise the envelope's origination date.
			DateTime date = mail is MailItem mailItem ? mailItem.ReceivedDate : (mail.TryGetReceivedDate(out var receivedDate) ? receivedDate : mail.Envelope.OriginationDate);
			// Each message becomes a numbered block with an ISO 8601 round-trip date, the subject,
			// the sender and then the body, where a null body prints as empty.
			conversation += $"[Message {messageIndex++}]\r\nDate: {date:O}\r\nSubject: {subject}\r\nFrom: {from}\r\n{text}\r\n--------------------\r\n";
		}

		return conversation;
	}

	private static string? BuildSummaryKey(IReadOnlyList<IMail> mails)
	{
		var messageIds = new string[mails.Count];
		for (int i = 0; i < mails.Count; i++)
			messageIds[i] = mails[i].Envelope.MessageId.Id;

		return AICache.BuildSummaryKey(messageIds);
	}

	private static readonly ConcurrentDictionary<string, Lazy<Task<global::RenriVel.Protocols.AI.zaltaVikService.AnalyzeEmailResponse?>>> pendingEmailAnalyses = new();
}
