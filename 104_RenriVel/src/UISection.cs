/*
 * Enumerates the UI sections, each tied to a fixed 32-bit value.
 */
namespace RenriVel
{
	enum UISection : uint
	{
		Mail = 0x4d61696c,
		Calenadar = 0x43616c65,
		Tasks = 0x54736b73,
		Contacts = 0x436e7473,
	}
}
