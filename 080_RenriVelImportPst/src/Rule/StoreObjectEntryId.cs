namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// A pst rule's store entry identifier
/// </summary>
public class StoreObjectEntryId
{
	/// <summary>
	/// Instantiates a new instance of the StoreObjectEntryId class
	/// </summary>
	/// <param name="wrappedProviderUid">The provider unique identifier</param>
	/// <param name="wrappedType">The store type</param>
	/// <param name="serverShortName">The server's short name</param>
	/// <param name="mailboxDn">The mailbox distriguished name</param>
	public StoreObjectEntryId(byte[] wrappedProviderUid, byte[] wrappedType, string serverShortName, string mailboxDn)
	{
		// Both byte arrays are kept by reference rather than copied, and the two strings are
		// stored exactly as supplied.
		WrappedProviderUid = wrappedProviderUid;
		WrappedType = wrappedType;
		ServerShortName = serverShortName;
		MailboxDn = mailboxDn;
	}

	/// <summary>
	/// The provider unique identifier
	/// </summary>
	public byte[] WrappedProviderUid { get; set; }

	/// <summary>
	/// The store type
	/// </summary>
	public byte[] WrappedType { get; set; }

	/// <summary>
	/// The server's short name
	/// </summary>
	public string ServerShortName { get; set; }

	/// <summary>
	/// The mailbox's distinguishted name
	/// </summary>
	public string MailboxDn { get; set; }
}
