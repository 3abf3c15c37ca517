/*
 * Lists the reminder offsets for tasks; None is zero, the default.
 */
namespace RenriVel.Storage.Task;

public enum TaskReminderAdvance
{
    None = 0,
    In30Minutes,
    In1Hour,
    In3Hours,
    LaterToday,
    Tomorrow,
    In3Days,
    InAWeek,
    InAMonth,
    In3Months
}
