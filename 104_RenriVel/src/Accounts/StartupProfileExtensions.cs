/*
 * Tells whether a startup profile is the current one by comparing paths, ignoring letter case.
 */
namespace RenriVel.Accounts
{
    public static class StartupProfileExtensions
    {
        public static bool IsCurrent(this Common.UI.Profiles.StartupProfile profile)
        {
            return profile.Path.Equals(ProfileManager.Instance.GetCurrentProfile().Path, StringComparison.OrdinalIgnoreCase);
        }
    }
}
