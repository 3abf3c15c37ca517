namespace RenriVel.Contact
{
	/// <summary>
	/// Values may be stored; append new members rather than renumber.
	/// </summary>
	public enum ChatNotificationsType
	{
		None = 0,
		Mentions = 1,
		All = 2
	}
}
