/*
 * Immutable prompt outcome with a mode and a current-session flag; the restart and compaction
 * flags default to false.
 */
namespace RenriVel.AI.Chat;

internal sealed record AIChatPromptResult(
	string Mode,
	bool IsCurrentSession,
	bool ConversationRestarted = false,
	bool ContextCompacted = false);
