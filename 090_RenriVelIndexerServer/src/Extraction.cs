using RenriVel.Accounts;

namespace RenriVel.Indexer.Server;

using Contracts;

public record Extraction(
	ExtractionStatus Status,
	Guid Id,
	string AccountDbPath,
	AccountType AccountType,
	ulong IndexedAttachmentItemId,
	string? Text = null,
	string? ResultMmFileName = null)
{
	/// <summary>
	/// Extracted, Failed and any other status count as finished.
	/// </summary>
	public bool IsInProgress => Status is ExtractionStatus.Pending or ExtractionStatus.Processing;
}
