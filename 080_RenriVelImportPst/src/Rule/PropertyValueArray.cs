namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// A pst rule's peple or public group list
/// </summary>
public class PropertyValueArray
{
	/// <summary>
	/// Instantiates a new instance of the PropertyValueArray class
	/// </summary>
	/// <param name="data">The raw data</param>
	public PropertyValueArray(byte[] data)
	{
		// The raw bytes are kept alongside the parsed fields. Headers starts empty, and the
		// recipient fields below are only meaningful when the headers carry no recipient
		// information.
		Data = data;
	}

	/// <summary>
	/// The collection of property header
	/// </summary>
	public List<PropertyHeader> Headers { get; } = new();


	/// <summary>
	/// The recipient's type
	/// </summary>
	public uint RecipientType { get; set; }

	/// <summary>
	/// The display name if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public string? DisplayName { get; set; }

	/// <summary>
	/// The entry identifier if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public byte[]? EntryId { get; set; }

	/// <summary>
	/// The address type if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public string? AddressType { get; set; }

	/// <summary>
	/// The search key if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public byte[]? SearchKey { get; set; }

	/// <summary>
	/// The errorcode if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public uint ErrorCode { get; set; }

	/// <summary>
	/// The original display name if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public string? OriginalDisplayName { get; set; }

	/// <summary>
	/// The email address if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public string? EmailAddress { get; set; }

	/// <summary>
	/// The object type if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public uint ObjectType { get; set; }

	/// <summary>
	/// The display type if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public uint DisplayType { get; set; }

	/// <summary>
	/// The a collection of address book provider UIDs if <see cref="Headers"/> does not contain recipient information
	/// </summary>
	public byte[]? AbProviders { get; set; }

	/// <summary>
	/// The data's raw bytes
	/// </summary>
	public byte[] Data { get; set; }
}
