using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Query for messages with no Method property.
    /// </summary>
    public class EmptyMethodQuery()
        : IsNullQuery(
            "method");
}
