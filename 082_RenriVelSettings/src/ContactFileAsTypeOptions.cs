/*
 * Enumerates four name-ordering formats with explicit values 0 through 3.
 */
namespace RenriVel.Settings;

public enum ContactFileAsTypeOptions
{
    SurnameCommaName = 0,
    NameCommaSurname = 1,
    SurnameSpaceName = 2,
    NameSpaceSurname = 3
}
