/*
 * Standard classification values. None is 0, the default for an unset field.
 */
namespace RenriVel.Schedule
{
    public enum StandardScheduleClass
    {
        None,
        Public,
        Private,
        Confidential,
    }
}
