/*
 * Wraps another chat client and fails any response that carries no response ID by throwing
 * InvalidDataException. Single responses are checked before they are returned. Streaming responses
 * are checked only after the stream ends.
 */
using System.Runtime.CompilerServices;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

internal sealed class AIChatAnthropicResponseCheckChatClient(IChatClient innerClient) : DelegatingChatClient(innerClient)
{
	public override async Task<ChatResponse> GetResponseAsync(
		IEnumerable<ChatMessage> messages,
		ChatOptions? options = null,
		CancellationToken cancellationToken = default)
	{
		ChatResponse response = await base.GetResponseAsync(messages, options, cancellationToken).ConfigureAwait(false);

		// Null and empty IDs both count as missing.
		if (string.IsNullOrEmpty(response.ResponseId))
		{
			throw NotAMessagesResponse();
		}

		return response;
	}

	public override async IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(
		IEnumerable<ChatMessage> messages,
		ChatOptions? options = null,
		[EnumeratorCancellation] CancellationToken cancellationToken = default)
	{
		bool hasMessageId = false;

		await foreach (ChatResponseUpdate update in base
			.GetStreamingResponseAsync(messages, options, cancellationToken)
			.ConfigureAwait(false))
		{
			// The |= keeps the flag set once any update has carried an ID. Because the check comes
			// after the loop, the caller has already received every update before the exception is
			// thrown.
			hasMessageId |= !string.IsNullOrEmpty(update.ResponseId);
			yield return update;
		}

		if (!hasMessageId)
		{
			throw NotAMessagesResponse();
		}
	}

	private static InvalidDataException NotAMessagesResponse()
	{
		return new InvalidDataException(
			"The response is not an Anthropic Messages response: it has no message ID (no message_start event).");
	}
}
