/*
 * Renders chat messages as labelled text blocks joined by blank lines and fits them into a token
 * budget estimated at four UTF-8 bytes per token. Build first tries long, then short tool result
 * caps; if neither fits, it keeps the newest short entries and cuts the newest from its start when
 * even that one alone is too long.
 */
using System.Text;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

/// <summary>
/// The text representation of one chat completion: user and assistant
/// turns, tool calls and their results, web searches and sources, and
/// marks for attached files.
/// </summary>
internal static class AIChatTranscript
{
	/// <summary>
	/// The first pass caps tool and web search results at the long size, while the second pass and
	/// the trimming pass use the short one.
	/// </summary>
	private const int ToolResultCharacters = 2000;
	private const int ShortToolResultCharacters = 300;
	private const string Shortened = " [...]";

	/// <summary>
	/// Builds the transcript text and shortens tool results when the full
	/// ones do not fit into the token budget. When the conversation is too
	/// long even with shortened tool results, only the newest messages are
	/// kept and the text notes that the oldest ones were left out.
	/// </summary>
	public static AIChatTranscriptText Build(
		IReadOnlyList<ChatMessage> messages,
		int maxTokens)
	{
		// Maps each call ID to the name of its first call, so a result can name its tool; results
		// with unknown IDs read "a tool".
		var toolNames = messages
			.SelectMany(message => message.Contents)
			.OfType<FunctionCallContent>()
			.GroupBy(call => call.CallId, StringComparer.Ordinal)
			.ToDictionary(
				group => group.Key,
				group => group.First().Name,
				StringComparer.Ordinal);

		foreach (int resultCharacters in new[] { ToolResultCharacters, ShortToolResultCharacters })
		{
			var entries = messages
				.Select(message => FormatMessage(message, toolNames, resultCharacters))
				.Where(entry => entry.Length > 0)
				.ToList();

			if (EstimateTokens(entries) <= maxTokens)
				return new AIChatTranscriptText(
					string.Join("\n\n", entries),
					EstimateTokens(entries),
					0);
		}

		var shortEntries = messages
			.Select(message => FormatMessage(
				message,
				toolNames,
				ShortToolResultCharacters))
			.Where(entry => entry.Length > 0)
			.ToList();

		const string skipped = "[The oldest messages of the conversation are left out.]";
		var keptEntries = new List<string>();
		// The budget starts with the cost of the note about left-out messages plus one token for
		// its separator.
		int tokens = EstimateTokens(skipped) + 1;

		for (int index = shortEntries.Count - 1; index >= 0; index--)
		{
			int entryTokens = EstimateTokens(shortEntries[index]) + 1;
			if (tokens + entryTokens > maxTokens)
			{
				// Only the newest entry may be cut: if it alone does not fit, its end is kept
				// behind a marker; any later misfit just ends the loop.
				if (keptEntries.Count > 0)
					break;

				string prefix = Shortened
					.TrimStart() + " ";
				// Remaining tokens become bytes at four per token, less one token and the marker's
				// 6 bytes: maxTokens 100 and tokens 20 give (100 - 20 - 1) * 4 - 6 = 310 bytes,
				// and negatives become zero.
				int remainingBytes = Math.Max(
					0,
					(maxTokens - tokens - 1) * 4 - Encoding.UTF8.GetByteCount(prefix));
				keptEntries.Add(prefix
					+ TakeEndWithinBytes(shortEntries[index], remainingBytes));
				break;
			}

			keptEntries.Add(shortEntries[index]);
			tokens += entryTokens;
		}

		// The note is added last and the list reversed, so the note leads and the entries run
		// oldest to newest.
		keptEntries.Add(skipped);
		keptEntries.Reverse();

		// The left-out count ignores the note and counts a cut entry as kept.
		return new AIChatTranscriptText(
			string.Join("\n\n", keptEntries),
			EstimateTokens(keptEntries),
			shortEntries.Count - (keptEntries.Count - 1));
	}

	private static string FormatMessage(
		ChatMessage message,
		IReadOnlyDictionary<string, string> toolNames,
		int resultCharacters)
	{
		string role = message.Role switch
		{
			_ when message.Role == ChatRole.User => "User",
			_ when message.Role == ChatRole.Assistant => "Assistant",
			_ when message.Role == ChatRole.Tool => "Tool",
			_ => "Application"
		};

		var lines = new List<string>();
		foreach (AIContent content in message.Contents)
		{
			switch (content)
			{
				case TextContent text:
					// Blank text adds nothing unless it has annotations, in which case its cited
					// sources can still appear.
					if (string.IsNullOrWhiteSpace(text.Text)
						&& (text.Annotations is not { Count: > 0 }))
						break;

					string formatted = (text.Text.Trim()
						+ FormatSources(text)).Trim();
					if (formatted.Length > 0)
						lines.Add(formatted);
					break;

				case WebSearchToolCallContent webSearch:
					lines.Add("[searched the web for: "
						+ string.Join("; ", webSearch.Queries ?? []) + "]");
					break;

				case WebSearchToolResultContent webSearchResult:
					lines.Add(Shorten(
						"[web search results: "
						+ string.Join("; ",
							(webSearchResult.Outputs ?? [])
							.OfType<UriContent>()
							.Select(FormatSearchResult))
						+ "]",
						resultCharacters));
					break;

				case FunctionCallContent call:
					lines.Add(
						$"[called {call.Name}("
						+ string.Join(", ", call.Arguments?.Select(
							argument => $"{argument.Key}: {argument.Value}")
							?? [])
						+ ")]");
					break;

				case FunctionResultContent result:
					string toolName = toolNames.GetValueOrDefault(result.CallId)
						?? "a tool";
					lines.Add(
						$"[result of {toolName}: " +
						$"{Shorten(GetResultText(result.Result), resultCharacters)}]");
					break;

				case DataContent data:
					lines.Add(DescribeFile(data));
					break;
			}
		}

		return lines.Count > 0
			? role + ": " + string.Join("\n", lines)
			: string.Empty;
	}

	private static string FormatSearchResult(UriContent result)
	{
		// Uses the title of an Anthropic web search result block when present, otherwise only the
		// URI.
		return result.RawRepresentation
			is Anthropic.Models.Messages.WebSearchResultBlock source
			&& !string.IsNullOrEmpty(source.Title)
			? $"{source.Title} ({result.Uri})"
			: result.Uri.ToString();
	}

	private static string FormatSources(TextContent text)
	{
		var sources = (text.Annotations ?? [])
			.OfType<CitationAnnotation>()
			.Select(citation => citation.Url?.ToString())
			.OfType<string>()
			.Distinct()
			.ToList();

		return sources.Count > 0
			? " [sources: " + string.Join(", ", sources) + "]"
			: string.Empty;
	}

	private static string GetResultText(object? result)
	{
		// Flattens results recursively; the string case comes before the enumerable ones, because
		// a string is enumerable and would otherwise be split into characters.
		return result switch
		{
			null => string.Empty,
			string value => value,
			DataContent file => DescribeFile(file),
			TextContent text => text.Text,
			IEnumerable<AIContent> contents =>
				string.Join("\n", contents.Select(GetResultText)),
			System.Collections.IEnumerable values =>
				string.Join("\n", values.Cast<object?>().Select(GetResultText)),
			_ => result.ToString() ?? string.Empty
		};
	}

	private static string DescribeFile(DataContent data)
	{
		return $"[file {data.Name ?? "without a name"}, " +
			$"{data.MediaType}, {data.Data.Length} bytes]";
	}

	private static string TakeEndWithinBytes(string text, int maxBytes)
	{
		int start = text.Length;
		int bytes = 0;

		while (start > 0)
		{
			// Steps back one whole character at a time, keeping surrogate pairs together; with
			// maxBytes 5 and text ending "aé€" it keeps "é€" (2 + 3 bytes).
			int length = start >= 2
				&& char.IsSurrogatePair(text[start - 2], text[start - 1]) ? 2 : 1;
			int next = Encoding.UTF8.GetByteCount(text.AsSpan(start - length, length));
			if (bytes + next > maxBytes)
				break;

			bytes += next;
			start -= length;
		}

		return text[start..];
	}

	private static string Shorten(string text, int characters)
	{
		// Counts UTF-16 characters, and the marker makes a cut result six characters longer than
		// the cap.
		return text.Length <= characters
			? text
			: text[..characters] + Shortened;
	}

	private static int EstimateTokens(IEnumerable<string> entries)
	{
		return entries.Sum(EstimateTokens) + entries.Count();
	}

	private static int EstimateTokens(string text)
	{
		// Integer division rounds down, so 7 bytes count as 1 token and 3 bytes as 0.
		return Encoding.UTF8.GetByteCount(text) / 4;
	}
}
