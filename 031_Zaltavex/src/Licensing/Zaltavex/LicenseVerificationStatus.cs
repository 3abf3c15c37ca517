/*
 * Outcome codes for license verification, used as the error side of verify results.
 */
namespace Licensing.Zaltavex;

public enum LicenseVerificationStatus
{
    Verified = 0,
    Invalid = 1,
    CouldNotVerify = 2,
    NotFound = 3
}
