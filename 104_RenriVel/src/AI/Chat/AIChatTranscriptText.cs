/*
 * Carries transcript text with its estimated token count and omitted-message count.
 */
namespace RenriVel.AI.Chat;

internal sealed record AIChatTranscriptText(string Text, int EstimatedTokens, int OmittedMessages);
