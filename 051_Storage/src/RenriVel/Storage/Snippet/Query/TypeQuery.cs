/*
 * Queries the "type" field, casting the SnippetType enum to its ulong value before passing it to
 * the base.
 */
using RenriVel.Storage.Query;
using RenriVel.Storage.Snippet.Data;

namespace RenriVel.Storage.Snippet.Query
{
    public class TypeQuery : FieldQuery<ulong>
    {
        public TypeQuery(SnippetType type)
            : base("type", (ulong)type)
        {
        }
    }
}
