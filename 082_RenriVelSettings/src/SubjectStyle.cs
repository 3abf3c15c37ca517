/*
 * Enumerates three subject styles, with Collapsed as the zero default value.
 */
namespace RenriVel.Settings;

public enum SubjectStyle
{
    Collapsed = 0,
    Expanded = 1,
    Smart = 2,
}
