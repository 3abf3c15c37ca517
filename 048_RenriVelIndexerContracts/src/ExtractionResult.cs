namespace RenriVel.Indexer.Contracts;

/// <summary>
/// Answer to a poll for an extraction: its status and, once done, how many UTF-8 bytes of text
/// the server wrote into the client's memory-mapped file.
/// </summary>
public record struct ExtractionResult(ExtractionStatus Status, uint ContentLength = 0);
