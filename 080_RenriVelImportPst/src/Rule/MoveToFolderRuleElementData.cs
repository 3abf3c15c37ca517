namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Move to folder pst rule action or condition element data container
/// </summary>
public class MoveToFolderRuleElementData : ExtendedRuleElementData, IActionRule
{
	/// <summary>
	/// Instantiates a new instance of the MoveToFolderRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	/// <param name="folderEntryId">The folder entry identifier</param>
	/// <param name="storeEntryId">The stroe entry identifier</param>
	/// <param name="folderName">The folder name</param>
	public MoveToFolderRuleElementData(uint identifier, FolderEntryId folderEntryId, StoreObjectEntryId storeEntryId, string folderName) : base(identifier)
	{
		// Both identifiers are kept by reference. SecondaryUserStore is not set here and stays
		// false unless set separately.
		FolderEntryId = folderEntryId;
		StoreEntryId = storeEntryId;
		FolderName = folderName;
	}

	/// <summary>
	/// The folder's entry identifier
	/// </summary>
	public FolderEntryId FolderEntryId { get; set; }

	/// <summary>
	/// The stores entry identifier
	/// </summary>
	public StoreObjectEntryId StoreEntryId { get; set; }

	/// <summary>
	/// The folder name
	/// </summary>
	public string FolderName { get; set; }

	/// <summary>
	/// Indicates whether its a shared folder
	/// </summary>
	public bool SecondaryUserStore { get; set; }
}
