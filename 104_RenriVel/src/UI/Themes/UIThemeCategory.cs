/*
 * Categories for grouping UI themes, with Defaults as the zero member.
 */
namespace RenriVel.UI.Themes;

public enum UIThemeCategory
{
	Defaults,
	Light,
	Dark,
	HighContrast,
	Classic,
	Custom
}
