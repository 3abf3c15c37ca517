/*
 * Identifies where a restriction came from: license, custom user settings or store.
 */
namespace RenriVel.Licensing.Restrictions
{
    public enum RestrictionSource
    {
        License,
        CustomUserSettings,
        MicrosoftStore,
    }
}
