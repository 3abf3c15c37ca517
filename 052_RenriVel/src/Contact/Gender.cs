namespace RenriVel.Contact
{
	/// <summary>
	/// Male is zero, so an unset value reads as Male, not Unknown.
	/// </summary>
	public enum Gender
	{
		Male = 0,
		Female = 1,
		Unknown = 2
	}
}
