/*
 * An account that can list the names of its categories.
 */
namespace RenriVel.Accounts;

public interface ICategoryAccount : IAccount
{
    IEnumerable<string> GetCategoryNames();
}
