/*
 * Declares a configuration member that exposes per-account notification settings as a collection.
 */
namespace RenriVel.Accounts
{
    public interface IAccountWithNotificationConfiguration
    {
        NotificationSettingCollection NotificationSettings { get; }
    }
}
