/*
 * Lists contact classes, from None at zero to Secret at 11.
 */
namespace RenriVel.Contact
{
	public enum StandardContactClass
	{
		None = 0,
		Public = 1,
		Private = 2,
		Confidential = 3,
		Disabled = 4,
		Contact = 5,
		Channel = 6,
		Group = 7,
		SpaceChannel = 8,
		Default = 9,
		External = 10,
		Secret = 11
	}
}
