/*
 * Task list filter: all, upcoming, on hold, or completed.
 */
namespace RenriVel.UI.Tasks;

public enum FilterType
{
    All,
    Upcoming,
    OnHold,
    Completed
}
