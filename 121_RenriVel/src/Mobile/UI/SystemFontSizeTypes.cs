/*
 * Named font size categories, from control defaults to relative sizes such as Micro and Large.
 */
namespace RenriVel.Mobile.UI;

public enum SystemFontSizeTypes
{
    LabelDefault,
    ButtonDefault,
    EntryDefault,
    Small,
    Medium,
    Micro,
    Large,
}
