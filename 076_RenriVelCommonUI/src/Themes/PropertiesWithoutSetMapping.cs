/*
 * Two options naming exact or case-insensitive matching against non-public fields.
 */
namespace RenriVel.Common.UI.Themes
{
	public enum PropertiesWithoutSetMapping
	{
		NonPublicFieldIdenticallyNamed,
		NonPublicFieldIgnoreCase
	}
}
