/*
 * Outcomes of retrieving a license, numbered from 1, so zero is unnamed.
 */
namespace RenriVel.Remote
{
    public enum RetrieveLicenseResult
    {
        Success = 1,
        LicenseNotFound = 2,
        MissingRequiredFields = 3,
        InternalError = 4,
    }
}
