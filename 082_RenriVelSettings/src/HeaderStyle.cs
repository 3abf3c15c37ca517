/*
 * Enumerates five header styles with explicit values 0 through 4.
 */
namespace RenriVel.Settings;

public enum HeaderStyle
{
    Standard = 0,
    Short = 1,
    CustomPlain = 2,
    Html = 3,
    CustomHtml = 4,
}
