/*
 * Types for an AI chat sidebar. A run delegate streams agent response updates for a pending
 * message, and the update processor delegate turns each update into a chat message. The enums name
 * retry reasons, transient and terminal error statuses, and tool-call recovery kinds. The
 * interface gives a container's data grid and a method that styles it.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using Microsoft.Agents.AI;
using Microsoft.Extensions.AI;

namespace RenriVel.UI.Controls.RightSpine;

internal delegate IAsyncEnumerable<AgentResponseUpdate> AIChatAgentRunDelegate(ChatMessage pendingMessage, ResponseContinuationToken continuationToken, CancellationToken cancellationToken);

internal enum AIChatRetryReason
{
	Connection,
	Capacity,
	Unavailable
}

internal enum AIChatTransientErrorStatusKind
{
	ConnectionLost,
	ServiceBusy,
	TemporarilyUnavailable
}

internal enum AIChatTerminalErrorStatusKind
{
	ResponseInterrupted,
	ResponseTruncated,
	ContentRestricted,
	ResponseIncomplete,
	TryAgainLater
}

internal enum AIChatToolCallRecoveryKind
{
	/// <summary>
	/// None comes first, so it is the value a field of this enum has when it is never set.
	/// </summary>
	None,
	MissingToolOutput,
	StaleToolOutput
}

internal delegate ValueTask<ChatMessage> AIChatUpdateProcessorDelegate(AgentResponseUpdate update, CancellationToken cancellationToken);

public interface ISidebarDatagridContainer
{
	ControlDataGrid DataGrid { get; }

	bool SetDataGridStyle();
}
