/*
 * One quick-action step: its kind plus an optional, untyped payload.
 */
namespace RenriVel.QuickActions
{
    public class Action
    {
        public ActionType ActionType { get; set; }

        public object? ActionData { get; set; }
    }
}
