using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Returns only items with a floating end time
    /// </summary>
    public class FloatingEndQuery()
        : FieldQuery<string>(
            "endTzId",
            "-2");
}
