namespace RenriVel.Storage
{
	/// <summary>
	/// Defines visibility of folders.
	/// </summary>
	public enum FolderVisibility : int
	{
		/// <summary>
		/// Show.
		/// </summary>
		Show,
		/// <summary>
		/// Show if there are unread messages or one of this folder's descendants is visible.
		/// </summary>
		ShowIfUnread,
		/// <summary>
		/// Hide.
		/// </summary>
		Hide
	}
}
