/*
 * Read-only flag for showing a random color on labels without one.
 */
namespace RenriVel.Accounts;

public interface IAccountConfigurationWithCategoriesManagement
{
    bool ShowRandomColorForLabelsWithoutColor
    {
        get;
    }
}
