/*
 * States a text extraction can report, with explicitly fixed numeric values.
 */
namespace RenriVel.Indexer.Contracts;

public enum ExtractionStatus
{
    Pending = 0,
    Processing = 1,
    Extracted = 2,
    Invalid = 3,
    Failed = 4,

}
