namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// A pst rule entry
/// </summary>
public class FlatEntry
{
	/// <summary>
	/// Instantiates a new instance of the FlatEntry class
	/// </summary>
	/// <param name="entryId">The entry identifier</param>
	public FlatEntry(byte[] entryId)
	{
		// Size is not derived from the array's length; it stays zero until set separately.
		EntryId = entryId;
	}

	/// <summary>
	/// Size
	/// </summary>
	public uint Size { get; set; }

	/// <summary>
	/// The entry identifier
	/// </summary>
	public byte[] EntryId { get; set; }
}
