/*
 * Immutable compaction outcome whose status is required, while the summary, usage details and
 * error text each default to null.
 */
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

internal sealed record AIChatSessionCompaction(
	AIChatSessionCompactionStatus Status,
	string Summary = null,
	UsageDetails Usage = null,
	string Error = null);
