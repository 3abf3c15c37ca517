/*
 * Enumerates five storage policies with implicit values 0 to 4, so reordering members changes
 * their numbers.
 */
namespace RenriVel.Security;

public enum PassphraseStoragePolicy
{
    SingleRun,
    FiveMinutes,
    Never,
    Forever,
    ExternallyProtected,
}
