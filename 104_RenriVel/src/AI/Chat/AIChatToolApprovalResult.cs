/*
 * Immutable pairing of a tool approval value with a steering instruction string.
 */
namespace RenriVel.AI.Chat;

internal sealed record AIChatToolApprovalResult(
	AIChatToolApproval Approval,
	string SteeringInstruction);
