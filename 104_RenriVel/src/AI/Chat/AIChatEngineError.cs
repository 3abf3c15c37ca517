/*
 * Immutable error value holding a kind, a message and a current-session flag, plus a model name
 * and a service exception that default to null.
 */
using RenriVel.Protocols.AI;

namespace RenriVel.AI.Chat;

internal sealed record AIChatEngineError(
	AIChatEngineErrorKind Kind,
	string Message,
	bool IsCurrentSession,
	string Model = null,
	AIException ServiceException = null);
