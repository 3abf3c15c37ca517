namespace RenriVel.Indexer.Contracts;

/// <summary>
/// Numeric values may travel between processes, so keep them fixed when adding states.
/// </summary>
public enum ExtractionStatus
{
    Pending = 0,
    Processing = 1,
    Extracted = 2,
    Invalid = 3,
    Failed = 4,

    // Names the server and the client use for the same values.
    Running = Processing,
    Done = Extracted,
    Completed = Extracted,
    Error = Failed,
    NotFound = Invalid,
}
