/*
 * Maps RenriVel schedule statuses to Microsoft Graph task statuses.
 */
using RenriVel.Schedule;
using Graph = Microsoft.Graph.Models;

namespace RenriVel.Protocols.MSGraph;

internal static class ToMSGraphTaskConversion
{
    public static Graph.TaskStatus ConvertStatus(ScheduleStatus scheduleStatus)
    {
        // Any status not listed, including NotStarted itself, becomes NotStarted.
        return scheduleStatus switch
        {
            ScheduleStatus.InProcess => Graph.TaskStatus.InProgress,
            ScheduleStatus.Completed => Graph.TaskStatus.Completed,
            ScheduleStatus.Deferred => Graph.TaskStatus.Deferred,
            ScheduleStatus.WaitingOnOthers => Graph.TaskStatus.WaitingOnOthers,
            _ => Graph.TaskStatus.NotStarted,
        };
    }
}
