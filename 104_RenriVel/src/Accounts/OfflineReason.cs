/*
 * Lists the reasons an account can go offline; these are passed to GoOffline.
 */
namespace RenriVel.Accounts
{
    public enum OfflineReason
    {
        User,
        NetworkAvailability,
        ApplicationShutdown,
        Restriction,
        ConfigurationChanged,
        BrokenConnection,
        LoginCanceled
    }
}
