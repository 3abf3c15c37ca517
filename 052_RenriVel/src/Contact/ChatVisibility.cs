/*
 * Lists how a chat is shown, with Unknown as the zero default.
 */
namespace RenriVel.Contact
{
	public enum ChatVisibility
	{
		Unknown = 0,
		Show = 1,
		ShowIfUnread = 2,
		Hide = 3,
		Favorite = 4,
		FriendsOnly = 5,

	}
}
