using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Contact
{
	/// <summary>
	/// Represents the contact folder type.
	/// </summary>
	public enum ContactFolderType
	{
		/// <summary>
		/// Undefined contact folder type.
		/// </summary>
		Undefined = 0
	}
}
