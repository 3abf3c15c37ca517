/*
 * Result of verifying the user; NotAvailable is first, so it is the default.
 */
namespace RenriVel.Security
{
    public enum UserVerificationResult
    {
        NotAvailable,
        Success,
        Failure
    }
}
