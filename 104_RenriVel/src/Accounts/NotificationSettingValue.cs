/*
 * A three-state notification override: unknown, forced on, or never.
 */
namespace RenriVel.Accounts
{
    public enum NotificationSettingValue
    {
        Unknown,
        Force, 
        Never
    }
}
