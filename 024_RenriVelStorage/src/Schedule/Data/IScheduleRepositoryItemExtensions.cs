/*
 * Recomputes an item's machine-local start and end times from their UTC values after a time-zone
 * change, marking them as DateTimeKind.Local.
 */
using RenriVel.Schedule.TimeZone;

namespace RenriVel.Storage.Schedule.Data;

internal static class IScheduleRepositoryItemExtensions {
    internal static void OnTimeZoneChanged(this IScheduleRepositoryItem dataObject) {
        // Update StartLocal and EndLocal
        if (dataObject.StartTimeZone != TimeZoneConvert.Floating)
            dataObject.StartLocal = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(
                System.TimeZoneInfo.Local, dataObject.StartUtc), DateTimeKind.Local);

        // The end is handled separately from the start. A floating zone leaves its local value
        // unchanged, since a floating time has no UTC anchor to convert from.
        if (dataObject.EndTimeZone != TimeZoneConvert.Floating)
            dataObject.EndLocal = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(
                System.TimeZoneInfo.Local, dataObject.EndUtc), DateTimeKind.Local);
    }
}
