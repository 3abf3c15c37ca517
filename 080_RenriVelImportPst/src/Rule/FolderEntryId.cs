namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// A pst rule folder's entry identifier
/// </summary>
public class FolderEntryId
{
	/// <summary>
	/// Instantiates a new instance of the FolderEntryId entry
	/// </summary>
	/// <param name="providerUid">The provider unique identifier</param>
	/// <param name="globalCounter">The global counter</param>
	public FolderEntryId(byte[] providerUid, byte[] globalCounter)
	{
		// Both arrays are kept by reference. FolderType and DatabaseGuid keep their default values
		// until set separately.
		ProviderUid = providerUid;
		GlobalCounter = globalCounter;
	}

	/// <summary>
	/// The provider unique identifier
	/// </summary>
	public byte[] ProviderUid { get; set; }

	/// <summary>
	/// The folder type
	/// </summary>
	public ushort FolderType { get; set; }

	/// <summary>
	/// The database's identifier
	/// </summary>
	public Guid DatabaseGuid { get; set; }

	/// <summary>
	/// The global counter
	/// </summary>
	public byte[] GlobalCounter { get; set; }
}
