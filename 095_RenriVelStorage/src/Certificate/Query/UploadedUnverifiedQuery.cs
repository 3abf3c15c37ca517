/*
 * A query condition whose only reported property name is "flags", with no other overridden
 * members.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Certificate.Query;

public class UploadedUnverifiedQuery : QueryCondition
{
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        yield return "flags";
    }
}
