/*
 * Wraps an inner chat client so every request, streaming or not, first passes through a compaction
 * strategy fetched per call; with no strategy the messages go through untouched. Before reducing,
 * each server tool call and the messages up to its results are merged into one padded message, so
 * the reducer weighs and keeps or drops them as a unit. The reduced list is then expanded back to
 * the original message objects. Omitted messages are fingerprinted into a set that lives as long
 * as this instance, so onCompacted fires only when some omission is new, and it counts only those.
 */
using Microsoft.Agents.AI.Compaction;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat
{
	/// <summary>
	/// Compacts the conversation with the configured strategy before forwarding it to the inner chat client
	/// and reports messages that were newly omitted.
	/// </summary>
	internal sealed class ContextCompactingChatClient : DelegatingChatClient
	{
		/// <summary>
		/// Invoked on every request, so the strategy can change between calls; a null result skips
		/// compaction for that call.
		/// </summary>
		private readonly Func<CompactionStrategy?> getStrategy;
		private readonly Action<AIChatCompaction> onCompacted;
		/// <summary>
		/// Fingerprints of messages already reported as omitted; entries are only ever added.
		/// </summary>
		private readonly HashSet<int> reportedOmissions;
		/// <summary>
		/// Shared padding source; tool content larger than its 65536 bytes is padded with several
		/// slices of it.
		/// </summary>
		private static readonly byte[] sizePlaceholder = new byte[65536];

		public ContextCompactingChatClient(
			IChatClient innerClient, Func<CompactionStrategy?> getStrategy, Action<AIChatCompaction> onCompacted
		) : base(innerClient)
		{
			this.getStrategy = getStrategy;
			this.onCompacted = onCompacted;

			reportedOmissions = new HashSet<int>();
		}

		public override async Task<ChatResponse> GetResponseAsync(
			IEnumerable<ChatMessage> messages,
			ChatOptions? options = null,
			CancellationToken cancellationToken = default
		)
		{
			var compacted = await CompactAsync(messages, cancellationToken).ConfigureAwait(false);

			return await base.GetResponseAsync(compacted, options, cancellationToken).ConfigureAwait(false);
		}

		public override async IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(
			IEnumerable<ChatMessage> messages,
			ChatOptions? options = null,
			[System.Runtime.CompilerServices.EnumeratorCancellation]
			CancellationToken cancellationToken = default
		)
		{
			var compacted = await CompactAsync(messages, cancellationToken).ConfigureAwait(false);

			await foreach (
				var update in base.GetStreamingResponseAsync(compacted, options, cancellationToken)
					.ConfigureAwait(false)
			)
			{
				yield return update;
			}
		}

		private async Task<IEnumerable<ChatMessage>> CompactAsync(
			IEnumerable<ChatMessage> messages, CancellationToken cancellationToken
		)
		{
			var strategy = getStrategy();
			if (strategy == null)
			{
				return messages;
			}

			// Materialised once because the list is enumerated again when finding omitted
			// messages.
			var original = messages as IReadOnlyList<ChatMessage> ?? messages.ToList();
			var (prepared, originals) = PrepareServerToolMessages(original);

			var reducer = strategy.AsChatReducer();
			// Merged messages expand back to the run they replaced; any other message, or every
			// message when originals is null, passes through as itself.
			var compacted = (await reducer.ReduceAsync(prepared, cancellationToken).ConfigureAwait(false))
				.SelectMany(message => originals?.GetValueOrDefault(message) ?? new[] { message })
				.ToList();

			// Later turns drop the same history again, so only messages not yet reported as omitted are counted.
			var kept = new HashSet<ChatMessage>(compacted, ReferenceEqualityComparer.Instance);
			var omitted = original.Where(message => !kept.Contains(message)).ToList();
			var newlyReported = 0;
			foreach (var message in omitted)
			{
				// Add returns false for a fingerprint seen on an earlier call, so those messages
				// are not counted again.
				if (reportedOmissions.Add(Fingerprint(message)))
				{
					newlyReported++;
				}
			}

			if (newlyReported > 0)
			{
				onCompacted(new AIChatCompaction(
					ContextUsageObserverChatClient.EstimateTokens(original),
					ContextUsageObserverChatClient.EstimateTokens(compacted),
					newlyReported
				));
			}

			return compacted;
		}

		/// <summary>
		/// Merges each server tool call with the messages up to its results into a single message, padded
		/// with placeholder data matching the byte size of the tool contents, so the strategy keeps or drops
		/// them together. The returned map leads each merged message back to the messages it replaces.
		/// </summary>
		private static (
			IReadOnlyList<ChatMessage> messages,
			Dictionary<ChatMessage, IReadOnlyList<ChatMessage>>? originals
		) PrepareServerToolMessages(IReadOnlyList<ChatMessage> messages)
		{
			// Each entry starts as its own index and is raised to the index of the last result for
			// a call made there; a call at 2 with results at 3 and 4 ends as 4.
			var toolMessages = Enumerable.Range(0, messages.Count).ToArray();
			var calls = new Dictionary<string, int>(StringComparer.Ordinal);
			for (var index = 0; index < messages.Count; index++)
			{
				foreach (var content in messages[index].Contents)
				{
					var callId = AIChatServerToolContent.GetCallId(content);
					if (callId != null)
					{
						// A repeated call id maps to its latest message.
						calls[callId] = index;
						continue;
					}

					var resultCallId = AIChatServerToolContent.GetResultCallId(content);
					// A result whose call has not appeared earlier is ignored.
					if (resultCallId != null && calls.TryGetValue(resultCallId, out var call))
					{
						toolMessages[call] = Math.Max(toolMessages[call], index);
					}
				}
			}

			Dictionary<ChatMessage, IReadOnlyList<ChatMessage>>? originals = null;
			var prepared = new List<ChatMessage>(messages.Count);
			for (var index = 0; index < messages.Count;)
			{
				var last = toolMessages[index];
				// Widens the run while calls inside it have results further on, so overlapping
				// tool exchanges end up in one message.
				for (var next = index + 1; next <= last; next++)
				{
					last = Math.Max(last, toolMessages[next]);
				}

				var run = messages.Skip(index).Take(last - index + 1).ToList();
				index = last + 1;

				var contentBytes = run.Sum(
					message => message.Contents.Sum(AIChatServerToolContent.GetByteCount)
				);
				// A single message carrying no tool bytes is kept as is, and it is not recorded in
				// originals.
				if (contentBytes == 0 && run.Count == 1)
				{
					prepared.Add(run[0]);
					continue;
				}

				var placeholder = run.Count == 1
					? run[0].Clone()
					: new ChatMessage(ChatRole.Assistant, new List<AIContent>());
				placeholder.Contents = run.SelectMany(message => message.Contents).ToList();
				// Adds padding in chunks; 150000 bytes gives slices of 65536, 65536 and 18928.
				for (var remaining = contentBytes; remaining > 0; remaining -= sizePlaceholder.Length)
				{
					placeholder.Contents.Add(new DataContent(
						sizePlaceholder.AsMemory(0, Math.Min(remaining, sizePlaceholder.Length)),
						"application/octet-stream"
					));
				}

				originals ??= new Dictionary<ChatMessage, IReadOnlyList<ChatMessage>>(
					ReferenceEqualityComparer.Instance
				);
				originals[placeholder] = run;
				prepared.Add(placeholder);
			}

			return (prepared, originals);
		}

		private static int Fingerprint(ChatMessage message)
		{
			var fingerprint = new HashCode();

			fingerprint.Add(message.Role);

			foreach (var content in message.Contents)
			{
				// Only these parts feed the hash, so messages with the same role and the same
				// identities share a fingerprint and are reported once.
				var identity = content switch
				{
					TextContent text => text.Text,
					TextReasoningContent reasoning => reasoning.Text,
					FunctionCallContent call => call.CallId,
					FunctionResultContent result => result.CallId,
					_ => content.GetType().Name
				};

				fingerprint.Add(identity);
			}

			return fingerprint.ToHashCode();
		}
	}
}
