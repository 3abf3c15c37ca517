namespace RenriVel.AI.Chat;

using Microsoft.Extensions.AI;

/// <summary>
/// The estimated size of a chat before and after its oldest part was replaced with a summary, and
/// the number of messages that were newly left out.
/// </summary>
internal sealed record AIChatCompaction(int EstimatedTokensBefore, int EstimatedTokensAfter, int NewlyOmittedMessages);
