/*
 * Outcomes of license deactivation, numbered from 1, so zero is unnamed.
 */
namespace RenriVel.Remote
{
    public enum LicenseDeactivationResult
    {
        Success = 1,
        ActivationNotFound = 2,
        MissingRequiredFields = 3,
        InternalError = 4,
    }
}
