using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Returns only items with a floating start time
    /// </summary>
    public class FloatingStartQuery()
        : FieldQuery<string>(
            "startTzId",
            "-2");
}
