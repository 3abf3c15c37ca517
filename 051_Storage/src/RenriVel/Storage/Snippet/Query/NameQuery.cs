/*
 * Builds a field query on the "name" field, using the given string as the value.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Snippet.Query
{
    public class NameQuery : FieldQuery<string>
    {
        public NameQuery(string name)
            : base("name", name)
        {
        }
    }
}
