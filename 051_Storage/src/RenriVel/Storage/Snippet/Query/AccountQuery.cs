/*
 * Builds a field query on the "account" field, using the given account string as the value.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Snippet.Query
{
    public class AccountQuery : FieldQuery<string>
    {
        public AccountQuery(string account)
            : base("account", account)
        {
        }
    }
}
