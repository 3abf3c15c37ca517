/*
 * Priority levels listed from Foreground to Background, with underlying values 0 through 4.
 */
namespace RenriVel.Commands
{
    public enum OperationPriority
    {
        Foreground,
        ForegroundLow,
        Normal,
        AfterNormal,
        Background
    }
}
