/*
 * Maps a Graph task status onto the schedule status the rest of the program uses; null, NotStarted
 * and any state without a case below all fall through to NoStatus.
 */
using RenriVel.Schedule;
using Microsoft.Graph.Models;
using TaskStatus = Microsoft.Graph.Models.TaskStatus;

namespace RenriVel.Protocols.MSGraph
{
    internal static class FromMSGraphTaskConversion
    {

        public static ScheduleStatus ConvertStatus(TaskStatus? taskStatus)
        {
            if(taskStatus != null)
            {
                switch(taskStatus)
                {
                    case TaskStatus.Completed:
                        return ScheduleStatus.Completed;
                    case TaskStatus.Deferred:
                        return ScheduleStatus.Deferred;
                    case TaskStatus.InProgress:
                        // Graph's InProgress is carried over as the schedule enum's InProcess
                        // member, whose name differs.
                        return ScheduleStatus.InProcess;
                    case TaskStatus.WaitingOnOthers:
                        return ScheduleStatus.WaitingOnOthers;
                    

                }
            }

            // Null and NotStarted, plus any unlisted state, end up here as NoStatus.
            return ScheduleStatus.NoStatus;
        }

    }
}
